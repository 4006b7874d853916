/*
 * Keeps an alarm table of Tag, Priority and Comment, reads it from and writes it to
 * comma-separated files, and shows it in a grid above a log of results. Open and Import both go
 * through Read, and Save and Export through Write. Each of these first clears the last error, then
 * ends in Done, which logs a line, or Fail, which records a code, position and comment and logs
 * them too. The table, the log text and the error fields are state shared by every public method.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Welbetor.IA.iPCS.CENTUMVP.ENG.CAMS.CAMSAlm
{
    /// <summary>
    /// The alarm editor: the alarm table in a grid above the message window. Its handle lives on a
    /// UI thread of its own, so callers reach it through Invoke.
    /// </summary>
    public class CAMSAlarmOLEInterface : Form
    {
        /// <summary>
        /// Taken from the last constructor argument; Open reads this path and Save writes it, while
        /// Import and Export take their own paths.
        /// </summary>
        private string m_strFilePath;
        /// <summary>
        /// A successful Read never edits this table in place; it swaps in a new one and rebinds the
        /// grid to it.
        /// </summary>
        private DataTable m_table = new DataTable();
        private DataGridView m_grid = new DataGridView { Dock = DockStyle.Fill };
        private TextBox m_msgWnd = new TextBox { Dock = DockStyle.Bottom, Multiline = true, ReadOnly = true, Height = 80, ScrollBars = ScrollBars.Vertical };
        // kept beside the control so that the host's thread can read it
        private string m_msgText = "";
        /// <summary>
        /// 0 after a success, 1 when a file can't be read or written (position is the path), 2 for
        /// a bad line (position is the path plus the line number).
        /// </summary>
        private int m_errorCode;
        private string m_errorPosition = "";
        private string m_errorComment = "";

        /// <summary>
        /// args: "", "-j" project, "-s" station, "-u" user, then the file path last, with or
        /// without "-N" before it.
        /// </summary>
        public CAMSAlarmOLEInterface(string[] args)
        {
            // The path is read from the last entry, so an optional "-N" before it doesn't move it.
            // The fixed indexes below need at least seven entries: "", "-j", P, "-s", S, "-u", U,
            // path gives the title "P - S - path (U)".
            m_strFilePath = args[args.Length - 1];
            Text = args[2] + " - " + args[4] + " - " + m_strFilePath + " (" + args[6] + ")";
            m_table.Columns.Add("Tag", typeof(string));
            // Read uses this default of 3 when a Priority is blank and option bit 1 is set.
            m_table.Columns.Add("Priority", typeof(int)).DefaultValue = 3;
            m_table.Columns.Add("Comment", typeof(string));
            // With Tag as the key, Read finds an existing alarm by Tag, so a Tag repeated in a
            // file updates one row instead of adding another.
            m_table.PrimaryKey = new[] { m_table.Columns["Tag"] };
            m_grid.DataSource = m_table;
            Controls.AddRange(new Control[] { m_grid, m_msgWnd });

            // The handle is created on a separate STA thread, which then runs a message loop with
            // no main form. The constructor waits on this event until the handle exists, so Invoke
            // works as soon as it returns. Marking the thread as background keeps it from holding
            // the process open.
            ManualResetEvent created = new ManualResetEvent(false);
            Thread ui = new Thread(() => { CreateHandle(); created.Set(); Application.Run(); });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            created.WaitOne();
        }

        public bool Open()
        {
            return Read(m_strFilePath, 0, "Opened");
        }

        public bool Save()
        {
            return Write(m_strFilePath, "Saved");
        }

        /// <summary>
        /// option bits: 1 = a blank Priority takes the default, 2 = an alarm already in the table
        /// takes the file's Priority, 4 = merge by Tag rather than replace the table.
        /// </summary>
        public bool Import(string name, int option)
        {
            return Read(name, option, "Imported");
        }

        public bool Export(string name)
        {
            return Write(name, "Exported");
        }

        public void ShowWindow()
        {
            // This only restores a minimized window; it does not show a hidden one.
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
        }

        public void GetMsgWndText(ref string msg)
        {
            msg = m_msgText;
        }

        public void GetLastError(ref int code, ref string position, ref string comment)
        {
            code = m_errorCode;
            position = m_errorPosition;
            comment = m_errorComment;
        }

        public void destory()
        {
            // ExitThread stops the message loop of the thread it runs on, so this ends the
            // editor's loop only when it is called on that UI thread.
            Application.ExitThread();
        }

        /// <summary>
        /// Reads a file of a header line and "Tag,Priority,Comment" lines, all checked before the
        /// table changes.
        /// </summary>
        private bool Read(string name, int option, string done)
        {
            // Clearing first means a success reports code 0 and no earlier error lingers.
            SetError(0, "", "");
            string[] lines;
            try
            {
                lines = File.ReadAllLines(name);
            }
            catch (Exception e)
            {
                return Fail(1, name, e.Message);
            }
            // Merging (bit 4) starts from a copy of the current rows; otherwise it starts from an
            // empty clone with the same columns, key and default. Either way the live table stays
            // untouched until every line has passed, so an early Fail leaves it as it was.
            DataTable table = (option & 4) != 0 ? m_table.Copy() : m_table.Clone();
            // Starting at 1 skips the header; in replace mode, a file holding only a header yields
            // an empty table.
            for (int i = 1; i < lines.Length; i++)
            {
                // The limit of 3 keeps commas inside the Comment: "PI201,1,Low pressure, check
                // pump" gives the Comment "Low pressure, check pump".
                string[] fields = lines[i].Split(new[] { ',' }, 3);
                string position = name + " line " + (i + 1);
                if (fields.Length < 3 || fields[0].Trim() == "")
                {
                    return Fail(2, position, "a line needs a Tag, a Priority and a Comment");
                }
                DataRow row = table.Rows.Find(fields[0]);
                // Priority is skipped only when merging without bit 2 and the Tag already exists.
                // Example: with option 4 and an existing PI201 at Priority 1, the line
                // "PI201,,Pump" keeps 1, changes only the Comment and never parses the blank.
                if (row == null || (option & 6) != 4)
                {
                    int priority = (int)table.Columns["Priority"].DefaultValue;
                    // With bit 1 set, a blank field keeps the default 3; any other value must
                    // parse as an integer, or the whole read fails.
                    if (!((option & 1) != 0 && fields[1].Trim() == "") && !int.TryParse(fields[1], out priority))
                    {
                        return Fail(2, position, "Priority is not an integer: " + fields[1]);
                    }
                    if (row == null)
                    {
                        row = table.Rows.Add(fields[0]);
                    }
                    row["Priority"] = priority;
                }
                row["Comment"] = fields[2];
            }
            // This is the only place where the new table becomes current.
            m_grid.DataSource = m_table = table;
            return Done(done, name);
        }

        private bool Write(string name, string done)
        {
            SetError(0, "", "");
            // The header is always written, so an empty table exports as that single line. Fields
            // are not quoted; Read's three-way split restores commas inside the Comment.
            StringBuilder text = new StringBuilder().AppendLine("Tag,Priority,Comment");
            foreach (DataRow row in m_table.Rows)
            {
                text.AppendLine(row["Tag"] + "," + row["Priority"] + "," + row["Comment"]);
            }
            try
            {
                File.WriteAllText(name, text.ToString());
            }
            catch (Exception e)
            {
                return Fail(1, name, e.Message);
            }
            return Done(done, name);
        }

        private bool Done(string done, string name)
        {
            // The count is taken after the operation, for example "Opened path: 2 alarms".
            AddMessage(done + " " + name + ": " + m_table.Rows.Count + " alarms");
            return true;
        }

        private bool Fail(int code, string position, string comment)
        {
            SetError(code, position, comment);
            AddMessage("Error " + code + " at " + position + ": " + comment);
            return false;
        }

        private void SetError(int code, string position, string comment)
        {
            m_errorCode = code;
            m_errorPosition = position;
            m_errorComment = comment;
        }

        private void AddMessage(string line)
        {
            // The whole log is kept in the field and reassigned to the box on each message.
            m_msgText += line + Environment.NewLine;
            m_msgWnd.Text = m_msgText;
        }
    }
}
