// Analytics stand-in (Joymeng channel): each page log is one log line, nothing is sent.
public class JoymengManager
{
    public static JoymengManager instance = new JoymengManager();

    public JoymengLogSender logSender = new JoymengLogSender();

    public class JoymengLogSender
    {
        public void SendPageLog(bool isPage, string fromPage, string toPage, string button)
        {
            UnityEngine.Debug.Log("JoymengManager.SendPageLog " + (isPage ? "page " : "button ") + fromPage + " -> " + toPage + " " + button);
        }
    }
}
