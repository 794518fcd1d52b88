using UnityEngine;

namespace IxsaNia
{
    public class TubeTycoon {

        public TubeTycoon()
        {
        }

        /// <summary>
        /// Formats a value as a short label by picking digits out of its whole-number text.
        /// Negative values always take the first branch.
        /// </summary>
        public static string ZamianaStrukturyLiczby(float zmien)
        {
            string wartoscertura;
            // Rounded first, so the range is chosen by the same whole number whose digits are shown.
            zmien = (float)System.Math.Round(zmien);
            if (zmien < 1000f)
            {
                wartoscertura = string.Empty + zmien.ToString("f0");
            }
            else if (zmien < 10000f)
            {
                string art = string.Empty + zmien.ToString("f0");
                // Inserts a space after the thousands digit, e.g. 4321 becomes "4 321".
                wartoscertura = string.Concat(art[0], " ", art[1], art[2], art[3]);
            }
            else if (zmien < 1000000f)
            {
                if (zmien < 100000f)
                {
                    string art = string.Empty + zmien.ToString("f0");
                    // Shows the leading digits and then one truncated decimal, not a rounded one,
                    // e.g. 12345 becomes "12.3 K".
                    wartoscertura = string.Concat(art[0], string.Empty, art[1], ".", art[2], " K");
                }
                else
                {
                    string art = string.Empty + zmien.ToString("f0");
                    wartoscertura = string.Concat(art[0], string.Empty, art[1], string.Empty, art[2], ".", art[3], " K");
                }
            }
            else if (zmien < 10000000f)
            {
                string art = string.Empty + zmien.ToString("f0");
                // Millions below ten keep two decimals, e.g. 1234567 becomes "1.23 M", while
                // thousands and billions keep one.
                wartoscertura = string.Concat(art[0], ".", art[1], string.Empty, art[2], " M");
            }
            else if (zmien < 100000000f)
            {
                string art = string.Empty + zmien.ToString("f0");
                wartoscertura = string.Concat(art[0], string.Empty, art[1], ".", art[2], " M");
            }
            else if (zmien < 1000000000f)
            {
                string art = string.Empty + zmien.ToString("f0");
                wartoscertura = string.Concat(art[0], string.Empty, art[1], string.Empty, art[2], ".", art[3], " M");
            }
            else if (zmien < 10000000000f)
            {
                string art = string.Empty + zmien.ToString("f0");
                wartoscertura = string.Concat(art[0], ".", art[1], string.Empty, art[2], " Mld");
            }
            else if (zmien < 100000000000f)
            {
                string art = string.Empty + zmien.ToString("f0");
                wartoscertura = string.Concat(art[0], string.Empty, art[1], ".", art[2], " Mld");
            }
            else
            {
                // From 100 billion up, every value shows this fixed cap.
                wartoscertura = ">100 Mld";
            }
            return wartoscertura;
        }
    }
}
