/*
 * Exercises both screens of the generator from end to end. Form1 turns a parameter list typed into
 * txtSQL into a method stub in txtCS, and frmMain turns a script of CREATE or ALTER procedures
 * into a .cs file written beside it. The entry point is also run, to check that both screens open
 * and that closing frmMain ends the program. Controls are found by name through Controls and the
 * private ProcessFile through reflection, so renaming any of them breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SQLToCSCodeGenerator.Tests
{
    public class JobTests
    {
        /// <summary>
        /// Puts Environment.NewLine between the lines and none after the last.
        /// </summary>
        private static string Lines(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines);
        }

        [Fact]
        public void Form1ConvertTurnsTypedParametersIntoAStub()
        {
            // The same check runs for one parameter per line and for all on one line, so both
            // layouts must give an identical stub with the SP_NAME and METHODNAME placeholders.
            foreach (var sql in new[] { Lines("@Id INT,", "@Name VARCHAR(50),", "@Since DATETIME"),
                                        "@Id INT, @Name VARCHAR(50), @Since DATETIME" })
            using (var form = new Form1())
            {
                form.Show();
                form.Controls["txtSQL"].Text = sql;
                ((Button)form.Controls["btnConvert"]).PerformClick();

                // INT maps to int with the int prefix, VARCHAR(50) to string with str and
                // SqlDbType.VarChar, and DATETIME to DateTime with dt; the length in parentheses
                // is dropped.
                Assert.Equal(Lines(
                    "public void METHODNAME(int intId, string strName, DateTime dtSince){",
                    "",
                    "clsDBTransaction db = new clsDBTransaction(\"SP_NAME\");",
                    "db.AddParam(SqlDbType.Int, \"Id\", intId.ToString());",
                    "db.AddParam(SqlDbType.VarChar, \"Name\", strName.ToString());",
                    "db.AddParam(SqlDbType.DateTime, \"Since\", dtSince.ToString());",
                    "",
                    "db.Execute();",
                    "}"), form.Controls["txtCS"].Text);
            }
        }

        [Fact]
        public void FrmMainCreateWritesOneStubPerProcedureBesideTheScript()
        {
            // A fresh GUID-named temp folder keeps runs apart, and the finally block deletes it
            // with everything written into it.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            var script = Path.Combine(folder, "procs.sql");
            File.WriteAllText(script, Lines(
                "CREATE PROCEDURE [dbo].[usp_GetUser]",
                "    @Id INT,",
                "    @Name VARCHAR(50),",
                "    @Since DATETIME",
                "AS",
                "BEGIN",
                "    SELECT * FROM Users WHERE Id = @Id",
                "END",
                "GO",
                "ALTER PROC [dbo].[usp_Ping]",
                "AS",
                "SELECT 1"));
            try
            {
                using (var form = new frmMain())
                {
                    // btnCreate_Click hands the file picked in its modal dialog to ProcessFile. The
                    // same script picked twice must not give its stubs twice.
                    for (var pick = 0; pick < 2; pick++)
                    {
                        typeof(frmMain).GetMethod("ProcessFile", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(form, new object[] { script });
                    }
                }

                // The output file takes the script's name with .cs. Procedure names lose the [dbo]
                // schema and brackets, a procedure without parameters gets an empty list and no
                // AddParam lines, and each stub is followed by a blank line. Unlike Form1's
                // output, the VarChar value is passed without ToString.
                Assert.Equal(Lines(
                    "public void usp_GetUser(int intId, string strName, DateTime dtSince){",
                    "",
                    "clsDBTransaction db = new clsDBTransaction(\"usp_GetUser\");",
                    "db.AddParam(SqlDbType.Int, \"Id\", intId.ToString());",
                    "db.AddParam(SqlDbType.VarChar, \"Name\", strName);",
                    "db.AddParam(SqlDbType.DateTime, \"Since\", dtSince.ToString());",
                    "",
                    "db.Execute();",
                    "}",
                    "",
                    "public void usp_Ping(){",
                    "",
                    "clsDBTransaction db = new clsDBTransaction(\"usp_Ping\");",
                    "",
                    "db.Execute();",
                    "}",
                    "",
                    ""), File.ReadAllText(Path.Combine(folder, "procs.cs")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void StartOpensBothScreensAndEndsWhenFrmMainCloses()
        {
            var open = new List<Type>();
            // Set to null first so the lambda can refer to itself to unsubscribe.
            EventHandler onIdle = null;
            onIdle = (sender, e) =>
            {
                // Unsubscribing first keeps the handler to one run, since Idle fires again each
                // time the message queue empties.
                Application.Idle -= onIdle;
                var forms = Application.OpenForms.Cast<Form>().ToList();
                open.AddRange(forms.Select(f => f.GetType()));
                // Form1 is closed before frmMain because closing frmMain ends the message loop.
                forms.OfType<Form1>().ToList().ForEach(f => f.Close());
                forms.OfType<frmMain>().Single().Close();
            };
            Application.Idle += onIdle;

            // Main takes no arguments, so both Invoke arguments are null; the call returns only
            // after Application.Run ends when frmMain closes.
            typeof(Form1).Assembly.EntryPoint.Invoke(null, null);

            Assert.Contains(typeof(Form1), open);
            Assert.Contains(typeof(frmMain), open);
        }
    }
}
