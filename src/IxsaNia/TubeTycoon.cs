/*
 * Turns a float into a short display string. It rounds to a whole number, picks a magnitude band,
 * and builds the text from the leading digits of the "f0" form, adding a space or decimal point
 * and a K, M or Mld suffix. Lower digits are cut off, not rounded.
 */
using UnityEngine;

namespace IxsaNia
{
    public class TubeTycoon {

        public static string ZamianaStrukturyLiczby(float zmien)
        {
            string wynik;
            // Rounded first, so the range is chosen by the same whole number whose digits are shown.
            zmien = (float)System.Math.Round(zmien);
            // Negative values also land here and print in full, e.g. -5000 gives "-5000".
            if (zmien < 1000f)
            {
                wynik = zmien.ToString("f0");
            }
            else if (zmien < 10000f)
            {
                string cyfry = zmien.ToString("f0");
                // In this band a space follows the first digit, e.g. 1234 gives "1 234".
                wynik = string.Concat(cyfry[0], " ", cyfry[1], cyfry[2], cyfry[3]);
            }
            else if (zmien < 1000000f)
            {
                if (zmien < 100000f)
                {
                    string cyfry = zmien.ToString("f0");
                    // The third digit is kept as is, not rounded, e.g. 12389 gives "12.3 K".
                    wynik = string.Concat(cyfry[0], cyfry[1], ".", cyfry[2], " K");
                }
                else
                {
                    string cyfry = zmien.ToString("f0");
                    wynik = string.Concat(cyfry[0], cyfry[1], cyfry[2], ".", cyfry[3], " K");
                }
            }
            else if (zmien < 10000000f)
            {
                string cyfry = zmien.ToString("f0");
                // This band shows two decimals, e.g. 5678901 gives "5.67 M".
                wynik = string.Concat(cyfry[0], ".", cyfry[1], cyfry[2], " M");
            }
            else if (zmien < 100000000f)
            {
                string cyfry = zmien.ToString("f0");
                wynik = string.Concat(cyfry[0], cyfry[1], ".", cyfry[2], " M");
            }
            else if (zmien < 1000000000f)
            {
                string cyfry = zmien.ToString("f0");
                wynik = string.Concat(cyfry[0], cyfry[1], cyfry[2], ".", cyfry[3], " M");
            }
            else if (zmien < 10000000000f)
            {
                string cyfry = zmien.ToString("f0");
                wynik = string.Concat(cyfry[0], ".", cyfry[1], cyfry[2], " Mld");
            }
            else if (zmien < 100000000000f)
            {
                string cyfry = zmien.ToString("f0");
                wynik = string.Concat(cyfry[0], cyfry[1], ".", cyfry[2], " Mld");
            }
            else
            {
                // Anything from 100 billion upward gets this fixed text.
                wynik = ">100 Mld";
            }
            return wynik;
        }
    }
}
