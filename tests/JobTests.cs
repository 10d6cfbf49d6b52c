using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SQLToCSCodeGenerator;
using Xunit;

namespace SQLToCSCodeGenerator.Tests
{
    public class JobTests
    {
        private static string Lines(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines);
        }

        [Fact]
        public void Form1ConvertTurnsTypedParametersIntoAStub()
        {
            using (var form = new Form1())
            {
                form.Show();
                form.Controls["txtSQL"].Text = Lines("@Id INT,", "@Name VARCHAR(50),", "@Since DATETIME");
                ((Button)form.Controls["btnConvert"]).PerformClick();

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
        public void StartOpensBothScreensAndEndsWhenFrmMainCloses()
        {
            var open = new List<Type>();
            EventHandler onIdle = null;
            onIdle = (sender, e) =>
            {
                Application.Idle -= onIdle;
                var forms = Application.OpenForms.Cast<Form>().ToList();
                open.AddRange(forms.Select(f => f.GetType()));
                forms.OfType<Form1>().ToList().ForEach(f => f.Close());
                forms.OfType<frmMain>().Single().Close();
            };
            Application.Idle += onIdle;

            typeof(Form1).Assembly.EntryPoint.Invoke(null, null);

            Assert.Contains(typeof(Form1), open);
            Assert.Contains(typeof(frmMain), open);
        }
    }
}
