/*
 * Tests the alarm editor through ICAMSAlmOleInterface, checking results by exporting the table to
 * a temporary file and comparing the text. Failures are checked through the last error and the
 * message log. Each fact builds its own builder, and the helpers write input files, open a builder
 * and read the table back.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using Welbetor.IA.iPCS.CENTUMVP.ENG.CAMS.CAMSAlm;
using Welbetor.IA.iPCS.CENTUMVP.ENG.CAMS.CAMSAlmOLEInterface;

public class AlarmEditorTests
{
    /// <summary>
    /// PI201's Comment holds a comma, which checks that commas survive both reading and writing.
    /// </summary>
    const string Alarms = "Tag,Priority,Comment\nTI101,2,High temperature\nPI201,1,Low pressure, check pump\n";

    static string FileOf(string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        return path;
    }

    static string Table(ICAMSAlmOleInterface builder)
    {
        string path = Path.GetTempFileName();
        Assert.True(builder.O_Export(path));
        // Removing "\r" lets the expected strings use "\n" whatever line ending the export writes.
        return File.ReadAllText(path).Replace("\r", "");
    }

    static ICAMSAlmOleInterface Opened(string text)
    {
        ICAMSAlmOleInterface builder = new CAMSAlmOleInterface();
        Assert.True(builder.O_Open(FileOf(text)));
        return builder;
    }

    /// <summary>
    /// Only the code and position are compared; the comment is read but not checked.
    /// </summary>
    static void AssertLastError(ICAMSAlmOleInterface builder, int code, string position)
    {
        int errorCode = 0;
        string errorPosition = "", comment = "";
        builder.O_GetLastError(ref errorCode, ref errorPosition, ref comment);
        Assert.Equal(code, errorCode);
        Assert.Equal(position, errorPosition);
    }

    [Fact]
    public void OpenSaveAndExportKeepTheAlarms()
    {
        string path = FileOf(Alarms);
        ICAMSAlmOleInterface builder = new CAMSAlmOleInterface();
        Assert.True(builder.O_Open(path));
        // Deleting the file after Open shows that Save rebuilds it from the table, not from the
        // old file.
        File.Delete(path);
        Assert.True(builder.O_Save());
        Assert.Equal(Alarms, File.ReadAllText(path).Replace("\r", ""));
        Assert.Equal(Alarms, Table(builder));
        string messages = "";
        builder.O_GetMsgWndText(ref messages);
        Assert.Contains("Opened " + path + ": 2 alarms", messages);
        AssertLastError(builder, 0, "");
    }

    [Fact]
    public void OpenFailsOnAMissingFileOrAWrongLine()
    {
        ICAMSAlmOleInterface builder = new CAMSAlmOleInterface();
        // An empty path is expected to fail as an unreadable file, with code 1 and an empty
        // position.
        Assert.False(builder.O_Open(""));
        AssertLastError(builder, 1, "");
        string missing = Path.GetTempFileName();
        File.Delete(missing);
        Assert.False(builder.O_Open(missing));
        AssertLastError(builder, 1, missing);
        string wrong = FileOf(Alarms.Replace("PI201,1,", "PI201,high,"));
        Assert.False(builder.O_Open(wrong));
        AssertLastError(builder, 2, wrong + " line 3");
        // The failed opens are expected to leave the table empty, so only the header is exported.
        Assert.Equal("Tag,Priority,Comment\n", Table(builder));
    }

    [Fact]
    public void ShowWindowShowsTheEditor()
    {
        ICAMSAlmOleInterface builder = Opened(Alarms);
        builder.O_ShowWindow();
        Assert.Contains(Application.OpenForms.OfType<CAMSAlarmOLEInterface>(), form => form.Visible);
        builder.O_CloseBuilder();
        Assert.DoesNotContain(Application.OpenForms.OfType<CAMSAlarmOLEInterface>(), form => form.Visible);
    }

    [Fact]
    public void AfterCloseSaveFailsAndOpenBuildsANewEditor()
    {
        ICAMSAlmOleInterface builder = Opened(Alarms);
        builder.O_CloseBuilder();
        // After closing, Save is expected to fail, while a fresh Open works and makes Save succeed
        // again.
        Assert.False(builder.O_Save());
        Assert.True(builder.O_Open(FileOf(Alarms)));
        Assert.True(builder.O_Save());
    }

    [Fact]
    public void ImportWithoutOptionReplacesTheTable()
    {
        ICAMSAlmOleInterface builder = Opened(Alarms);
        string other = "Tag,Priority,Comment\nFI401,4,Low flow\n";
        // Without merging, the import replaces the table, so TI101 and PI201 are gone.
        Assert.True(builder.O_Import(FileOf(other)));
        Assert.Equal(other, Table(builder));
    }

    [Fact]
    public void ImportMergesByTagWithItsOptions()
    {
        ICAMSAlmOleInterface builder = Opened(Alarms);
        builder.O_SetADOImportOption(true);
        // With merging on, PI201 keeps Priority 1 though the file's is blank and takes the new
        // Comment, while FI401 is appended.
        Assert.True(builder.O_Import(FileOf("Tag,Priority,Comment\nPI201,,Pump\nFI401,4,Low flow\n")));
        Assert.Equal("Tag,Priority,Comment\nTI101,2,High temperature\nPI201,1,Pump\nFI401,4,Low flow\n", Table(builder));
        builder.O_SetForcePriorityValueOption(true);
        // Forcing priority lets the file's 5 overwrite TI101's 2.
        Assert.True(builder.O_Import(FileOf("Tag,Priority,Comment\nTI101,5,Hot\n")));
        Assert.Contains("TI101,5,Hot\n", Table(builder));
        string blank = FileOf("Tag,Priority,Comment\nTI101,,Hot\n");
        // A blank Priority that must be applied fails with code 2 until blank-as-default is set;
        // after that it becomes 3.
        Assert.False(builder.O_Import(blank));
        AssertLastError(builder, 2, blank + " line 2");
        builder.O_SetBlankAsDefaultOption(true);
        Assert.True(builder.O_Import(blank));
        Assert.Contains("TI101,3,Hot\n", Table(builder));
    }

    [Fact]
    public void ImportOfAWrongLineChangesNothing()
    {
        ICAMSAlmOleInterface builder = Opened(Alarms);
        builder.O_SetADOImportOption(true);
        // Both imports fail: the first has a line with only two fields, the second a valid FI401
        // line followed by a line with no Tag. The table still equals the original, so nothing
        // from the valid line was kept.
        Assert.False(builder.O_Import(FileOf("Tag,Priority,Comment\nFI401,4\n")));
        string wrong = FileOf("Tag,Priority,Comment\nFI401,4,Low flow\n,1,No tag\n");
        Assert.False(builder.O_Import(wrong));
        AssertLastError(builder, 2, wrong + " line 3");
        Assert.Equal(Alarms, Table(builder));
        string messages = "";
        builder.O_GetMsgWndText(ref messages);
        // The failing position also shows up in the message log.
        Assert.Contains(wrong + " line 3", messages);
    }
}
