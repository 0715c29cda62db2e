/*
 * Background colours for process, operation, step, assembly and template areas, kept as shared
 * static fields that any caller can reassign at runtime.
 */
using System.Windows.Forms;
using System.Drawing;

namespace CardModal
{
    public class BritezaBackColor
    {
        //所有颜色
        public static Color ProcessBackColor = Color.FromArgb(207, 254, 249);
        public static Color OperBackColor = Color.FromArgb(210, 239, 201);
        public static Color OperToolBackColor = Color.FromArgb(170, 213, 213);
        public static Color StepBackColor = Color.FromArgb(89, 217, 163);
        /// <summary>
        /// StepToolBackColor and TemplateBackColor use the same RGB value.
        /// </summary>
        public static Color StepToolBackColor = Color.FromArgb(255, 255, 192);
        public static Color AssemblyBackColor = Color.FromArgb(221, 235, 236);
        public static Color TemplateBackColor = Color.FromArgb(255, 255, 192);
    }
}
