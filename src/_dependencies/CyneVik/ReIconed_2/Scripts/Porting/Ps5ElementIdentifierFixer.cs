/*
 * Translates PS5 controller element identifier strings into other names through one fixed string
 * switch. Identifiers with no matching case come back unchanged.
 */
namespace _dependencies.CyneVik.ReIconed_2.Scripts.Porting
{
    public class Ps5ElementIdentifierFixer
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so "Left Stick X" or a string with a trailing
        /// space falls through to the default. A null input matches no case and is returned as
        /// null.
        /// </summary>
        public static string Fix(string originalIdentifier)
        {
            switch (originalIdentifier)
            {
                // Left Stick
                case "left stick x":
                    return "Left Stick X";
                case "left stick y":
                    return "Left Stick Y";
                
                // Right Stick
                case "right stick x":
                    return "Right Stick X";
                case "right stick y":
                    return "Right Stick Y";
                
                // Square, Triangle, Circle, Cross
                case "cross button":
                    return "Cross";
                case "circle button":
                    return "Circle";
                case "square button":
                    return "Square";
                case "triangle button":
                    return "Triangle";
                
                // L1, L2, R1, R2
                case "L1 button":
                    return "L1";
                case "L2 button":
                    return "L2";
                case "R1 button":
                    return "R1";
                case "R2 button":
                    return "R2";
                
                // Share, Options
                case "create button":
                    return "Share";
                case "options button":
                    return "Options";
                case "L3 button":
                    return "Left Stick Button";
                case "R3 button":
                    return "Right Stick Button";
                
                // DPad
                case "up button":
                    return "D-Pad Up";
                case "right button":
                    return "D-Pad Right";
                case "down button":
                    return "D-Pad Down";
                case "left button":
                    return "D-Pad Left";
                // Both identifiers of an opposite pair that end in "/" map to a single axis name.
                // Left and right both give "D-Pad Horizontal/", and up and down both give "D-Pad
                // Vertical/".
                case "left button/":
                case "right button/":
                    return "D-Pad Horizontal/";
                case "up button/":
                case "down button/":
                    return "D-Pad Vertical/";
                
                // PS
                case "PS button":
                    return "PS Button";
                
                // The -, +, / and * suffixes are kept and only the stick name is recased. Only the
                // X axes have these entries, so "left stick y+" reaches the default and comes back
                // unchanged.
                case "left stick x-":
                    return "Left Stick X-";
                case "left stick x+":
                    return "Left Stick X+";
                case "left stick x/":
                    return "Left Stick X/";
                case "left stick x*":
                    return "Left Stick X*";
                
                case "right stick x-":
                    return "Right Stick X-";
                case "right stick x+":
                    return "Right Stick X+";
                case "right stick x/":
                    return "Right Stick X/";
                case "right stick x*":
                    return "Right Stick X*";
                
                // No result string is also a case label, so calling Fix on an already translated
                // value returns it as is. For example, "Share" stays "Share".
                default:
                    return originalIdentifier;
            }
                
        }
    }
}
