// Stand-in for the Unbiased Time plugin (a clock the player can't cheat by changing the device time):
// here it is the machine's local time.
using System;

public class UnbiasedTime
{
    public static readonly UnbiasedTime Instance = new UnbiasedTime();

    public DateTime Now()
    {
        return DateTime.Now;
    }
}
