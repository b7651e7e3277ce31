/*
 * Application settings object that hands two fixed values to AppVariablesBase, which supplies the
 * product details the form reads.
 */
using System.CodeDom.Compiler;
using System.Windows.Forms;

using Branevik.Lib.Gui;
using Branevik.Lib.Tra;
using Branevik.Lib.Util;



namespace Branevik.Cydemex.WincompEncryptor
{
    public class AppVariables : AppVariablesBase
    {
        public readonly string DataDir;

        public AppVariables() : base("2008", 6.2f)
        {
        }
    }
}
