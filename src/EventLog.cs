/// <summary>
/// Ties a logged conversation ID to the duty shift it happened in; the shift defaults to 0.
/// </summary>
public class EventLog
{
    public string id;
    public int dutyNo; //numer dyżuru, w którym jest to rozmowa

    public EventLog()
    {

    }

    public EventLog(string id, int duty = 0)
    {
        this.id = id;
        this.dutyNo = duty;
    }
}
