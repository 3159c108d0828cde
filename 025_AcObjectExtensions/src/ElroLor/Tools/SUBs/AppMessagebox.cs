/*
 * Static shortcuts for message boxes that differ only in their preset buttons and icon. All of
 * them end in the private MessageBoxShow, which shows the text with _AppName as the caption and
 * returns the button pressed. Plain and Information calls default to the Asterisk icon, Warning to
 * Exclamation, Error to Hand, and OkCancel and YesNo to Question.
 */
using System.Windows.Forms;

namespace ElroLor.Tools.SUBs
{
    class AppMessagebox : Ringleitung.Tool
    {
        public static DialogResult MessageboxShow(string _Message)
        {
            return MessageBoxShow(_Message, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static DialogResult MessageboxShow(string _Message, MessageBoxButtons _buttons)
        {
            return MessageBoxShow(_Message, _buttons, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Forwards to the private MessageBoxShow, whose name differs only by the capital B, so
        /// this is not a recursive call; giving both methods the same name would make it recurse.
        /// </summary>
        public static DialogResult MessageboxShow(string _Message, MessageBoxButtons _buttons, MessageBoxIcon _icon)
        {
            return MessageBoxShow(_Message, _buttons, _icon);
        }

        public static DialogResult Warning(string _Message)
        {
            return MessageBoxShow(_Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static DialogResult Warning(string _Message, MessageBoxButtons _buttons)
        {
            return MessageBoxShow(_Message, _buttons, MessageBoxIcon.Exclamation);
        }

        public static DialogResult Error(string _Message)
        {
            return MessageBoxShow(_Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        public static DialogResult Error(string _Message, MessageBoxButtons _buttons)
        {
            return MessageBoxShow(_Message, _buttons, MessageBoxIcon.Hand);
        }

        public static DialogResult Information(string _Message)
        {

            return MessageBoxShow(_Message, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static DialogResult Information(string _Message, MessageBoxButtons _buttons)
        {
            return MessageBoxShow(_Message, _buttons, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// The result is DialogResult.OK or DialogResult.Cancel; closing the box with Esc also
        /// gives Cancel.
        /// </summary>
        public static DialogResult OkCancel(string _Message)
        {
            return MessageBoxShow(_Message, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        public static DialogResult OkCancel(string _Message, MessageBoxIcon _icon)
        {
            return MessageBoxShow(_Message, MessageBoxButtons.OKCancel, _icon);
        }

        /// <summary>
        /// A YesNo box has no Cancel button, so the result is only Yes or No.
        /// </summary>
        public static DialogResult YesNo(string _Message)
        {
            return MessageBoxShow(_Message, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public static DialogResult YesNo(string _Message, MessageBoxIcon _icon)
        {
            return MessageBoxShow(_Message, MessageBoxButtons.YesNo, _icon);
        }

        /// <summary>
        /// The caption for every box comes from _AppName, which this class reads but never sets.
        /// </summary>
        private static DialogResult MessageBoxShow(string _Message, MessageBoxButtons _buttons, MessageBoxIcon _icon)
        {
            return MessageBox.Show(_Message, _AppName, _buttons, _icon);
        }
    }
}
