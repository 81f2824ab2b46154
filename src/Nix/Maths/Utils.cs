/*
 * Converts a value into a percentage of a maximum; the int overloads cast to float, and a fallback
 * is returned when the maximum is not positive.
 */
namespace Nix.Maths
{
    /// <summary>
    /// Classe utilitaire servant à faire des calculs mathématiques
    /// </summary>
    public class Utils
    {
        public static float getPercent(int max, int val) { return getPercent(max, val, 0f); }

        public static float getPercent(float max, float val) { return getPercent(max, val, 0f); }

        public static float getPercent(int max, int val, float defaultValue)
        {
            return getPercent((float)max, (float)val, defaultValue);
        }

        public static float getPercent(float max, float val, float defaultValue)
        {
            // For example, max 200 and val 50 give 25, while max 0 returns defaultValue instead of
            // dividing by zero.
            if (max > 0)
            {
                return val / max * 100f;
            }
            else
            {
                return defaultValue;
            }
        }
    }
}
