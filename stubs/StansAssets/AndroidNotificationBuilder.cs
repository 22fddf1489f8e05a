// Stand-in for Stan's Assets Android Native's AndroidNotificationBuilder: what a local notification says and when.
/// <summary>Id, title, message and delay in seconds of a local notification.</summary>
public class AndroidNotificationBuilder
{
    public AndroidNotificationBuilder(int id, string title, string message, int time)
    {
        Id = id;
        Title = title;
        Message = message;
        Time = time;
    }

    public int Id { get; }
    public string Title { get; }
    public string Message { get; }
    public int Time { get; }
}
