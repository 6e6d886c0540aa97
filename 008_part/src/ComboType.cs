/// <summary>
/// Four combo kinds numbered zero to three; the member 毁灭者 is an alias equal to Hit.
/// </summary>
public enum ComboType
{
    MeshRoom = 0,
    Hit = 1,
    Track = 2,
    Star = 3,

    毁灭者 = Hit,
}
