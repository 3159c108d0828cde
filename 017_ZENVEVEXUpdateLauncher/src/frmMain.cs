/*
 * Runs an update on form load: it asks once before closing running AutoCAD processes, kills them,
 * then copies a new program file and the contents of its subfolders from the working directory to
 * the location named in mypath.dat. closeACAD gates the copy. frmMain_Load waits three seconds,
 * calls CopyFiles and offers Retry or Cancel after any exception. CopyFiles depends on the current
 * directory, because it opens both mypath.dat and the new program file by relative path. The
 * application exits after the load handler whether the copy succeeded, was cancelled or was
 * refused.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace ZENVEVEXUpdateLauncher
{
    public partial class frmMain : Form
    {
        public frmMain()
        {
            InitializeComponent();
        }

        private static DialogResult closeACAD()
        {
            // Stays OK when no process named acad runs, so the kill loop has nothing to do; Cancel
            // skips all killing, and the caller then exits without copying.
            DialogResult buttonClicked = DialogResult.OK;

            foreach (Process prog in Process.GetProcessesByName("acad"))
            {
                //AutoCAD acad
                if (prog.ProcessName == ("acad"))
                {
                    buttonClicked = MessageBox.Show("Now starts an update for a ZENVEVEX-Tool. During the update process AutoCAD will be closed.\nAll changes on unsaved drawings will be lost.\n\nTo prevent this save your drawings!\n\nAfter that please click [OK].",
                        "Update ZENVEVEX-Tool -- AutoCAD will be closed!", MessageBoxButtons.OKCancel);
                    // The break shows the prompt at most once, however many AutoCAD instances are
                    // running.
                    break;
                }
            }

            if (buttonClicked == DialogResult.OK)
            {
                foreach (Process prog in Process.GetProcessesByName("acad"))
                {
                    //AutoCAD acad
                    if (prog.ProcessName == ("acad"))
                    {
                        prog.Kill();
                        // Spins without sleeping until the killed process has exited, so the copy
                        // does not start while it may still hold the files open.
                        do
                        {
                        } while (!prog.HasExited);
                    }
                }
            }

            return buttonClicked;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            if (closeACAD() == DialogResult.OK)
            {
                System.Threading.Thread.Sleep(3000);

                try
                {
                    CopyFiles();
                }
                catch (Exception ex)
                {
                    bool okButton = false;

                    // The loop ends on Cancel or after a successful retry; each failed retry
                    // replaces ex, so the next prompt shows the newest error message.
                    while ((!okButton) && (MessageBox.Show("Error copying the new program files!\n\nMaybe AutoCAD is still running. Please wait AutoCAD has ended, or close it manually.\nClick [Retry] to copy the files again.\n\nThe exact error description is:\n" + ex.Message,
                        "Error copying the new program files!", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) != DialogResult.Cancel))
                    {
                        try
                        {
                            CopyFiles();
                            okButton = true;
                        }
                        catch (Exception ex1)
                        {
                            ex = ex1;
                        }
                    }
                }
            }
            Application.Exit();
        }

        private void CopyFiles()
        {
            //get file location
            string sourcePath = System.IO.File.ReadAllText(@".\mypath.dat");
            // mypath.dat holds the full path of the installed file; its last backslash-separated
            // segment, e.g. "ZENVEVEX.dll" from "C:\Tools\ZENVEVEX.dll", names the new copy in the
            // current directory.
            string[] s = sourcePath.Split('\\');
            string destinationFile;

            //Zieldatei
            destinationFile = s[s.GetUpperBound(0)];
            // Overwrites the installed file with the new file of the same name from the update
            // folder.
            System.IO.File.Copy(destinationFile, sourcePath, true);
            FileInfo FI = new FileInfo(sourcePath);
            string destinationPath = FI.DirectoryName;
            destinationPath += destinationPath.EndsWith("\\") ? "" : "\\";
            DirectoryInfo DIN = new DirectoryInfo(destinationPath);

            FileInfo FIO = new FileInfo(@".\mypath.dat");
            // originPath is the folder holding mypath.dat, with a trailing backslash so that
            // subfolder names can be appended directly.
            string originPath = FIO.DirectoryName;
            originPath += originPath.EndsWith("\\") ? "" : "\\";
            DirectoryInfo DIO = new DirectoryInfo(originPath);
            
            //create new directories if nessessary
            foreach (DirectoryInfo subDir in DIO.GetDirectories())
            {
                // Only the immediate subfolders are mirrored, and only the files directly inside
                // them; deeper levels are not copied.
                string subPath = subDir.Name;
                if (!System.IO.Directory.Exists(destinationPath + subPath + "\\"))
                {
                    System.IO.Directory.CreateDirectory(destinationPath + subPath + "\\");
                }
                if (System.IO.Directory.Exists(destinationPath + subPath + "\\"))
                {
                    DirectoryInfo DIOSUB = new DirectoryInfo(originPath + subPath + "\\");
                    foreach (System.IO.FileInfo fi in DIOSUB.GetFiles())
                    {
                        if (fi.FullName.EndsWith(".resources.dll"))
                        {
                            // Only the satellite resource named after the program file is copied,
                            // e.g. "ZENVEVEX.dll" matches "ZENVEVEX.resources.dll"; the comparison ignores
                            // case.
                            if (fi.Name.ToUpper() == destinationFile.ToUpper().Replace(".DLL", ".resources.dll").ToUpper())
                            {
                                System.IO.File.Copy(fi.FullName, destinationPath + subPath + "\\" + fi.Name, true);
                            }
                        }
                        else
                        {
                            // Every other file overwrites any existing file of the same name at
                            // the destination.
                            System.IO.File.Copy(fi.FullName, destinationPath + subPath + "\\" + fi.Name, true);
                        }
                    }
                }
            }

            // Removes the new program file from the update folder. Any exception above skips this
            // step, so the file is still there when a retry copies it again.
            System.IO.File.Delete(destinationFile);
        }
    }
}
