/*
 * Formats point counts in a short form and animates a label counting from its current number to a
 * target. CountPointLabel parses both values, then starts a device timer. Each tick of that timer
 * steps the number and rewrites the label through ConvertIntToStringWithNumberOfDigits until the
 * target is reached. The two local values are captured by the timer callback and shared across its
 * ticks.
 */
using System;
using Xamarin.Forms;

namespace ElteVan.GUI.Helpers
{
    public static class PointHelper
    {
        /// <summary>
        /// Upper limit, in milliseconds, for the work of one tick; a slower tick jumps straight to
        /// the target.
        /// </summary>
        static double TimerRefreshThresholdMSec = 25.0;
        /// <summary>
        /// With width 4, 12345 gives "12K" (12 plus a suffix is 3 characters) and 1234567 gives
        /// "1M" (1234 plus a suffix would be 5).
        /// </summary>
        public static string ConvertIntToStringWithNumberOfDigits(int value, int numOfDigits)
        {
            // The minus sign takes one character, so negatives get one more place; -12345 with
            // width 4 gives "-12K".
            if(value < 0)
            {
                numOfDigits++;
            }

            // Values that already fit, and any width below 4, come back unformatted.
            if(value.ToString().Length <= numOfDigits || numOfDigits < 4)
            {
                return value.ToString();
            }

            int div = 1000;
            // Divides by further powers of 1000 until the quotient plus one suffix character fits
            // within the width.
            while((value / div).ToString().Length + 1 > numOfDigits)
            {
                div = div * 1000;
            }

            string post = string.Empty;
            if(div == 1000)
            {
                post = "K";
            }
            else if(div == 1000000)
            {
                post = "M";
            }

            return (value / div).ToString() + post;
        }

        public static void CountPointLabel(Label pointLabel, string targetIntAsString)
        {
            int targetValue = 0;
            int currentValue = 0;

            // A target that is not a number is shown as given; label text that is not a number
            // counts as 0.
            if(int.TryParse(targetIntAsString, out targetValue))
            {
                int.TryParse(pointLabel.Text, out currentValue);

                if(targetValue != currentValue)
                {
                    // Integer division spreads the count over about 1.5 seconds. A distance of 50
                    // gives ticks of 30 ms, and a distance of 2000 gives 0, which is raised to 15.
                    double MSec = 1500 / Math.Abs(targetValue - currentValue);
                    int direction = targetValue > currentValue ? 1 : -1;
                    if(MSec < 15)
                    {
                        MSec = 15;
                    }
                    // Returning true keeps the timer running; returning false stops it.
                    Device.StartTimer(TimeSpan.FromMilliseconds(MSec), () => {
                        DateTime beginTime = DateTime.Now;
                        if (currentValue == targetValue)
                        {
                            return false;
                        }
                        int step = direction;
                        // Steps by 100 while at least 1000 away and by 10 while at least 100 away,
                        // otherwise by 1, so the count lands exactly on the target and never
                        // passes it.
                        if (Math.Abs(targetValue - currentValue) >= 1000)
                        {
                            step = step * 100;
                        }
                        else if (Math.Abs(targetValue - currentValue) >= 100)
                        {
                            step = step * 10;
                        }
                        currentValue += step;
                        pointLabel.Text = PointHelper.ConvertIntToStringWithNumberOfDigits(currentValue, 4);
                        // Times only this tick's update; if it exceeds the threshold, the
                        // animation ends at the target.
                        double msPassed = DateTime.Now.Subtract(beginTime).TotalMilliseconds;
                        if(msPassed > TimerRefreshThresholdMSec)
                        {
                            App.LoggerService.WriteMessage("*** POINT COUNTER TOOK TOO LONG, SKIPPING TO TARGET: " + msPassed.ToString());
                            currentValue = targetValue;
                            pointLabel.Text = PointHelper.ConvertIntToStringWithNumberOfDigits(currentValue, 4);
                            return false;
                        }
                        return true;
                    });
                }
                else
                {
                    // Equal values are still reformatted into the short form.
                    pointLabel.Text = PointHelper.ConvertIntToStringWithNumberOfDigits(targetValue, 4);
                }
            }
            else
            {
                pointLabel.Text = targetIntAsString;
            }
        }
    }
}
