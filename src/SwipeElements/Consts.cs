/*
 * Holds a shared constant: the lowest level number at which the rate-us dialog appears.
 */
namespace SwipeElements
{
    public class Consts
    {
        public static readonly int MinLevelNumberForRateUsDialog = 12;
    }
}
