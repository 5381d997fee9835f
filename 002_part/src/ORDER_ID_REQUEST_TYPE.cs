/// <summary>
/// The channel byte of an order id request: the mall's internal test sends 0; a real purchase is
/// the other kind.
/// </summary>
public enum ORDER_ID_REQUEST_TYPE
{
    ORDER_ID_INTERNAL_TEST = 0,
    ORDER_ID_NORNAL = 1,
}
