namespace MyCore
{
    /// <summary>
    /// 机器人控制全部内部线程都应继承该借口，并为其GetComputedCMD方法给出具体的控制逻辑
    /// </summary>
    public interface ICMDFillState
    {
        #region 机器人参数（通常情况不需要更改）

        /// <summary>
        /// 运行该程序的机器人对象
        /// </summary>
        PureRobot Robot { get; }
        /// <summary>
        /// 运行怎样的电流
        /// </summary>
        EAValue EaV { get; }

        /// <summary>
        /// 机器人运动根坐标系
        /// </summary>
        MyMath.Frame RootFrame { get; }

        /// <summary>
        /// 运行直线时角速度
        /// </summary>
        float AngV { get; }

        /// <summary>
        /// 运行直线时线速度
        /// </summary>
        float LinV { get; }

        /// <summary>
        /// 运动比率
        /// </summary>
        float Zone { get; }

        /// <summary>
        /// 运动类型
        /// </summary>
        string Turn { get; }

        /// <summary>
        /// 机器人工作基坐标系(执行指令之前的)
        /// </summary>
        MyMath.Frame WorkBaseFrame { get; }

        /// <summary>
        /// 机器人工具坐标系
        /// </summary>
        MyMath.Frame ToolFrame { get; }

        #endregion

        #region 控制逻辑

        /// <summary>
        /// Each control thread puts its own logic here. It takes the state left by the previous
        /// command and returns the next one, which it can derive using the parameters above, such
        /// as the pre-command WorkBaseFrame.
        /// </summary>
        CMDComputeState GetComputedCMD(CMDComputeState Prev_CMDComputeState);

        #endregion

    }
}
