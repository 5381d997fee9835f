/*
 * Lays out eight UI panels on a circle around a child named Spin and fades them by depth each
 * frame. Awake caches the panels, their UIPanel components and eight marker transforms under Spin.
 * OnEnable places the markers on the circle and turns Spin on, and OnDisable turns it off. Update
 * copies each marker's world position onto its panel and sets the panel's alpha from world z.
 * SetObjectToTop arms a check in Update that zeroes Spin's rotationsPerSecond once Panel1 has
 * moved far enough toward negative z.
 */
using UnityEngine;


public class PVPRotation : MonoBehaviour
{
    const float RADIUS = 60.0f;

    Transform panel1;
    Transform panel2;
    Transform panel3;
    Transform panel4;
    Transform panel5;
    Transform panel6;
    Transform panel7;
    Transform panel8;

    Transform pos_1;
    Transform pos_2;
    Transform pos_3;
    Transform pos_4;
    Transform pos_5;
    Transform pos_6;
    Transform pos_7;
    Transform pos_8;

    UIPanel p1;
    UIPanel p2;
    UIPanel p3;
    UIPanel p4;
    UIPanel p5;
    UIPanel p6;
    UIPanel p7;
    UIPanel p8;


    float abc;
    float a = 0;
    float bc;
    float b = 0;
    bool is_need_stop_rotation = false;


    // Use this for initialization
    void Awake()
    {
        panel1 = transform.FindChild("Panel1");
        panel2 = transform.FindChild("Panel2");
        panel3 = transform.FindChild("Panel3");
        panel4 = transform.FindChild("Panel4");
        panel5 = transform.FindChild("Panel5");
        panel6 = transform.FindChild("Panel6");
        panel7 = transform.FindChild("Panel7");
        panel8 = transform.FindChild("Panel8");

        pos_1 = transform.FindChild("Spin/Pos_1");
        pos_2 = transform.FindChild("Spin/Pos_2");
        pos_3 = transform.FindChild("Spin/Pos_3");
        pos_4 = transform.FindChild("Spin/Pos_4");
        pos_5 = transform.FindChild("Spin/Pos_5");
        pos_6 = transform.FindChild("Spin/Pos_6");
        pos_7 = transform.FindChild("Spin/Pos_7");
        pos_8 = transform.FindChild("Spin/Pos_8");

        p1 = panel1.GetComponent<UIPanel>();
        p2 = panel2.GetComponent<UIPanel>();
        p3 = panel3.GetComponent<UIPanel>();
        p4 = panel4.GetComponent<UIPanel>();
        p5 = panel5.GetComponent<UIPanel>();
        p6 = panel6.GetComponent<UIPanel>();
        p7 = panel7.GetComponent<UIPanel>();
        p8 = panel8.GetComponent<UIPanel>();
    }

    void OnEnable()
    {

        // C is the per-axis offset of a 45° point on the circle: 60/√2 ≈ 42.43, so (0, C, -C) lies
        // 60 from the centre, like the on-axis points.
        float C = Mathf.Sqrt(RADIUS * RADIUS / 2); // rad_circle
        pos_1.localPosition = new Vector3(0, RADIUS, 0);
        pos_2.localPosition = new Vector3(0, -RADIUS, 0);
        pos_3.localPosition = new Vector3(0, C, -C);
        pos_4.localPosition = new Vector3(0, 0, -RADIUS);
        pos_5.localPosition = new Vector3(0, -C, -C);
        pos_6.localPosition = new Vector3(0, C, C);
        pos_7.localPosition = new Vector3(0, 0, RADIUS);
        pos_8.localPosition = new Vector3(0, -C, C);

        // Spin is switched on only after its markers are placed.
        transform.FindChild("Spin").gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Only positions are copied, so rotating Spin moves the panels without turning them.
        panel1.position = pos_1.position;
        panel2.position = pos_2.position;
        panel3.position = pos_3.position;
        panel4.position = pos_4.position;
        panel5.position = pos_5.position;
        panel6.position = pos_6.position;
        panel7.position = pos_7.position;
        panel8.position = pos_8.position;

        p1.alpha = GetPanelAlpha(panel1.position.z);
        p2.alpha = GetPanelAlpha(panel2.position.z);
        p3.alpha = GetPanelAlpha(panel3.position.z);
        p4.alpha = GetPanelAlpha(panel4.position.z);
        p5.alpha = GetPanelAlpha(panel5.position.z);
        p6.alpha = GetPanelAlpha(panel6.position.z);
        p7.alpha = GetPanelAlpha(panel7.position.z);
        p8.alpha = GetPanelAlpha(panel8.position.z);

        // a keeps the lowest z panel1 has reached since the latest stop request.
        if (is_need_stop_rotation)
        {
            abc = panel1.position.z;
            if (abc < a)
                a = abc;
            // The -0.155 threshold lies just past -0.15, where GetPanelAlpha reaches 1, so Panel1
            // is fully opaque when rotation stops.
            if (a < -0.155f) //해당구역도착시 회전스톱
            {
                is_need_stop_rotation = false;
                Spin _spin = transform.FindChild("Spin").GetComponent<Spin>();
                _spin.rotationsPerSecond = new Vector3(0, 0, 0); // stop
            }
        }
    }


    /// <summary>
    /// Maps world z to alpha: 1 at or below -0.15, 0 at or above 0, and linear between them. For
    /// example, z = -0.075 gives 0.075 / 0.15 = 0.5.
    /// </summary>
    private float GetPanelAlpha(float pos)
    {
        float val = 0;

        if (pos <= -0.15f) val = 1.0f;
        else if (pos >= 0.0f) val = 0.0f;
        else val = (-pos) / 0.15f;

        return val;
    }

    public void SetObjectToTop()
    {
        // Resetting a to 0 means only z values reached after this call count toward the stop
        // threshold.
        a = 0;
        is_need_stop_rotation = true;
    }


    void OnDisable()
    {
        transform.FindChild("Spin").gameObject.SetActive(false);
    }
}
