namespace MyCore
{
    /// <summary>
    /// Any robot; SerialRobot derives from it.
    /// </summary>
    public class PureRobot
    {
    }

    /// <summary>
    /// The current a control thread runs with (ICMDFillState.EaV).
    /// </summary>
    public class EAValue
    {
    }

    /// <summary>
    /// The state a command leaves after it is computed; X_CMD_Computed derives from it.
    /// </summary>
    public class CMDComputeState
    {
    }
}
