/// <summary>
/// Asks a robot to change from one state to another after a delay (s); ignored when the robot is
/// not in the from state by then.
/// </summary>
public class RobotStatechangeSignal
{
    public float m_fDelay;
    public eRobotStateType m_From;
    public eRobotStateType m_To;

    public RobotStatechangeSignal(float fDelay, eRobotStateType from, eRobotStateType to)
    {
        m_fDelay = fDelay;
        m_From = from;
        m_To = to;
    }
}
