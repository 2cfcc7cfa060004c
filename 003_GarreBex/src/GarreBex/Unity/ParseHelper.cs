/*
 * Converts text to numbers and Unity vectors. The scalar parsers do not throw on bad text and
 * yield 0 instead. The vector parsers share ParseVector4Impl, which strips parentheses, splits on
 * commas and parses each part strictly.
 */
using UnityEngine;

namespace GarreBex.Unity
{
    public static class ParseHelper
    {
        public static int ParseInt(string value)
        {
            int result;       
            // TryParse sets result to 0 on failure, so null, empty or malformed text all return 0,
            // indistinguishable from a real zero; parsing follows the current culture.
            int.TryParse(value, out result);
            return result;
        }

        public static float ParseFloat(string value)
        {
            float result;
            float.TryParse(value, out result);
            return result;
        }

        public static double ParseDouble(string value)
        {
            double result;
            double.TryParse(value, out result);
            return result;
        }

        public static Vector2 ParseVector2(string value)
        {
            // The text is parsed as a Vector4 and narrowed by Unity's implicit conversion, which
            // drops the components this type lacks.
            return ParseVector4Impl(value);
        }

        public static Vector3 ParseVector3(string value)
        {
            return ParseVector4Impl(value);
        }

        public static Vector4 ParseVector4(string value)
        {
            return ParseVector4Impl(value);
        }

        #region Internal

        private static Vector4 ParseVector4Impl(string vector4)
        {
            string[] values = SplitStringWithComma(vector4);
            float x = 0;
            float y = 0;
            float z = 0;
            float w = 0;
            // Missing components stay 0, so "(1.5, 2)" yields (1.5, 2, 0, 0). float.Parse accepts
            // the spaces after commas but throws on any part that is not a number, including an
            // empty one, so "" or "()" throws instead of returning zero.
            if (values.Length != 0)
            {
                x = float.Parse(values[0]);
            }
            if (values.Length > 1)
            {
                y = float.Parse(values[1]);
            }
            if (values.Length > 2)
            {
                z = float.Parse(values[2]);
            }
            if (values.Length > 3)
            {
                w = float.Parse(values[3]);
            }
            return new Vector4(x, y, z, w);
        }

        private static string[] SplitStringWithComma(string value)
        {
            // TrimStart and TrimEnd remove every leading '(' and trailing ')', not just one of
            // each; a null value throws here.
            value = value.TrimStart('(').TrimEnd(')');

            return value.Split(',');
        }
        #endregion
    }
}
