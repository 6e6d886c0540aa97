/// <summary>
/// Handler for game events, given the sender and the event object.
/// </summary>
public delegate void OnGameEvent(object sender, GameEvent evt);
