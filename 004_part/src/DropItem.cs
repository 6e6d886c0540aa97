/// <summary>
/// Pairs an Item with a float drop chance held in probality.
/// </summary>
public class DropItem{

    public Item item;
    public float probality;
}
