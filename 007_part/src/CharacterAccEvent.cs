/// <summary>
/// Starts a runner's boost for accTime seconds (a slow-down when speedUp is false); recorder, when
/// set, holds the camera setup the boost ends by restoring.
/// </summary>
public class CharacterAccEvent : GameEvent
{
    public const string Name = "CHARACTER_ACC_EVT";

    public CharacterControl characterCtrl;
    public bool isAcc;
    public float accTime;
    public CameraParameterRecorder recorder;
    public bool speedUp;

    public CharacterAccEvent(CharacterControl characterCtrl, bool isAcc, float accTime, CameraParameterRecorder recorder, bool speedUp = true) : base(Name)
    {
        this.characterCtrl = characterCtrl;
        this.isAcc = isAcc;
        this.accTime = accTime;
        this.recorder = recorder;
        this.speedUp = speedUp;
    }
}
