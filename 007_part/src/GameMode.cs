public enum GameMode
{
    None,
	
	/// <summary>
	/// 普通模式机器人口吃跑
	/// </summary>
    NormalRun,
	
	/// <summary>
	/// 铁轨模式就是贝塞尔曲线，车轨道
	/// </summary>
    SplineRun,

	/// <summary>
	/// 掉落模式，主角落到无限远的地面淹死
	/// </summary>
    Die,
	
	/// <summary>
	/// 飞行模式
	/// </summary>
    Fly,

	/// <summary>
	/// 大跳模式
	/// </summary>
    HighJump,

	/// <summary>
	/// 金刚关猴子的模式
	/// </summary>
    MonkeyJump,
    
	/// <summary>
	/// 加速模式
	/// </summary>
    Acc, 

	/// <summary>
	/// 巨人模式
	/// </summary>
    Titan,

    /// <summary>
    /// Values follow declaration order, so insert nothing before existing modes.
    /// </summary>
    BossFly, 
    
	/// <summary>
	/// 教学模式
	/// </summary>
    Guide,
    
	/// <summary>
	/// 骑乘猛虎模式
	/// </summary>
    DriveTiger,
}
