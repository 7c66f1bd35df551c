namespace MyCore
{
    /// <summary>
    /// Values follow declaration order, so reordering changes any stored or cast numbers.
    /// </summary>
    public enum JointType
    {
        /// <summary>
        /// 1自由度转动副
        /// </summary>
        Hinge,
        /// <summary>
        /// 2自由度转动副
        /// </summary>
        Universal,
        /// <summary>
        /// 3自由度转动副
        /// </summary>
        Spherical,
        /// <summary>
        /// 1自由度直线副
        /// </summary>
        LineMove
    }

}
