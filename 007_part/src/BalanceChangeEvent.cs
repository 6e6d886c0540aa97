/// <summary>
/// A runner starts or stops keeping its balance; its model plays the balance pose meanwhile.
/// </summary>
public class BalanceChangeEvent : GameEvent
{
    public const string Name = "BALANCE_CHANGE_EVT";

    public CharacterControl characterCtrl;
    public bool isBalance;

    public BalanceChangeEvent(CharacterControl characterCtrl, bool isBalance) : base(Name)
    {
        this.characterCtrl = characterCtrl;
        this.isBalance = isBalance;
    }
}
