// Analytics stand-in for the device start-up steps: each step is one log line, nothing is sent.
public class DevieceLogManager
{
    public static DevieceLogManager instance = new DevieceLogManager();

    public void SendEnterGameStep()
    {
        UnityEngine.Debug.Log("DevieceLogManager.SendEnterGameStep");
    }

    public void SendLoadingStart()
    {
        UnityEngine.Debug.Log("DevieceLogManager.SendLoadingStart");
    }

    public void SendLoadingFinish()
    {
        UnityEngine.Debug.Log("DevieceLogManager.SendLoadingFinish");
    }

    public void SendStartGameStep()
    {
        UnityEngine.Debug.Log("DevieceLogManager.SendStartGameStep");
    }
}
