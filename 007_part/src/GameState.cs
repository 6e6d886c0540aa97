/// <summary>
/// None is the zero default before a game starts.
/// </summary>
public enum GameState
{
    None,	// 游戏未开始
    Start,	// 开始游戏
    Pause,	// 暂停游戏
    Running,// 游戏正在运行中
    Die,	// 人物死亡
    Resume,	// 游戏复活状态
	LevelComplete,	// 结束游戏
}
