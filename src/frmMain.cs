/*
 * Reads a chosen SQL script line by line and groups its lines into procedures. A CREATE or ALTER
 * PROC line starts a new procedure, and each line beginning with @ adds a name and a type to two
 * parallel lists. When the next header or the end of the file is reached, BuildMethods turns those
 * lists into a stub and appends it to strClassFile. ProcessFile then writes that text beside the
 * script under the same name with a .cs extension.
 */
namespace SQLToCSCodeGenerator
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Form that reads a script file, appends one stub per procedure found in it to
    /// strClassFile, and writes that field beside the script as a .cs file.
    /// </summary>
    public class frmMain : Form
    {
        private Button btnCreate;
        private IContainer components = null;
        private OpenFileDialog openFileDialog;
        /// <summary>
        /// Every BuildMethods call appends to this field. ProcessFile clears it first, so each
        /// processed file gets only its own stubs.
        /// </summary>
        private string strClassFile = "";

        public frmMain()
        {
            this.InitializeComponent();
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // The filter, folder and title are set again on every click, because the dialog
            // instance is reused.
            this.openFileDialog.Filter = "All files (*.*)|*.*";
            this.openFileDialog.InitialDirectory = Environment.CurrentDirectory;
            this.openFileDialog.Title = "Select a file";
            if (this.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.ProcessFile(this.openFileDialog.FileName);
            }
        }

        /// <summary>
        /// arVariableTypes is read by the position of each name, so it must hold at least as many
        /// entries as arVariableNames. ProcessFile always adds to both lists together.
        /// </summary>
        private void BuildMethods(string MethodName, ArrayList arVariableNames, ArrayList arVariableTypes)
        {
            string strPlugParams = "";
            string strParams = "";
            int i = 0;
            foreach (string strVar in arVariableNames)
            {
                // Only the exact words INT and DATETIME match, in any case. "integer" or
                // "varchar(50)" fall to the default string case.
                switch (arVariableTypes[i].ToString().ToUpper())
                {
                    case "INT":
                        strParams = strParams + "int int" + strVar + ", ";
                        strPlugParams = strPlugParams + "db.AddParam(SqlDbType.Int, \"" + strVar + "\", int" + strVar +
                                        ".ToString());" + Environment.NewLine;
                        break;
                    case "DATETIME":
                        strParams = strParams + "DateTime dt" + strVar + ", ";
                        strPlugParams = strPlugParams + "db.AddParam(SqlDbType.DateTime, \"" + strVar + "\", dt" + strVar +
                                        ".ToString());" + Environment.NewLine;
                        break;
                    default:
                        strParams = strParams + "string str" + strVar + ", ";
                        // The string case passes the variable itself, without the ToString call
                        // that the other two cases add.
                        strPlugParams = strPlugParams + "db.AddParam(SqlDbType.VarChar, \"" + strVar + "\", str" + strVar +
                                        ");" + Environment.NewLine;
                        break;
                }
                i++;
            }
            // The length check lets a procedure with no parameters produce "public void Name(){".
            // For example, the names Id and From with the types int and datetime give "public void
            // Name(int intId, DateTime dtFrom){".
            strParams = "public void " + MethodName + "(" +
                        (strParams.Length >= 2 ? strParams.Remove(strParams.Length - 2) : strParams) + "){" +
                        Environment.NewLine;
            strParams = strParams + Environment.NewLine;
            // The procedure name serves as both the C# method name and the argument to
            // clsDBTransaction.
            strParams = strParams + "clsDBTransaction db = new clsDBTransaction(\"" + MethodName + "\");" +
                        Environment.NewLine;
            strParams = strParams + strPlugParams + Environment.NewLine;
            strParams = strParams + "db.Execute();" + Environment.NewLine;
            strParams = strParams + "}";
            // Two line breaks separate each stub from the next.
            this.strClassFile = this.strClassFile + strParams + Environment.NewLine + Environment.NewLine;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Turns every run of whitespace, tabs included, into one space, so that Split(' ') later
        /// yields one word per index.
        /// </summary>
        private static string CollapseSpaces(string value)
        {
            return Regex.Replace(value, @"\s+", " ");
        }

        /// <summary>
        /// Order matters. Collapsing and trimming come first, so "\tCREATE  PROC [dbo].[Get]"
        /// becomes "CREATE PROC [dbo].[Get]", then "CREATE PROC [Get]", then "CREATE PROC Get".
        /// Other casings such as "[Dbo]." keep "Dbo." once the brackets are removed.
        /// </summary>
        private string replaceUseless(string text)
        {
            text = CollapseSpaces(text);
            text = text.Trim();
            text = text.Replace("[DBO].", "");
            text = text.Replace("[dbo].", "");
            text = text.Replace("[", "");
            text = text.Replace("]", "");
            return text;
        }

        /// <summary>
        /// Builds the single Create button and wires its Click event to btnCreate_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCreate = new Button();
            this.openFileDialog = new OpenFileDialog();
            base.SuspendLayout();
            this.btnCreate.Location = new System.Drawing.Point(81, 12);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(75, 23);
            this.btnCreate.TabIndex = 0;
            this.btnCreate.Text = "Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new EventHandler(this.btnCreate_Click);
            this.openFileDialog.FileName = "openFileDialog1";
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(231, 51);
            base.Controls.Add(this.btnCreate);
            base.Name = "frmMain";
            this.Text = "frmMain";
            base.ResumeLayout(false);
        }

        /// <summary>
        /// When the file is missing, only the message box appears and nothing is written.
        /// </summary>
        private void ProcessFile(string fileName)
        {
            string strMethodName = "";
            ArrayList arVariableNames = new ArrayList();
            ArrayList arVariableTypes = new ArrayList();

            if (File.Exists(fileName))
            {
                this.strClassFile = "";
                using (StreamReader sr = new StreamReader(fileName))
                {
                    string strLine = "";
                    while ((strLine = sr.ReadLine()) != null)
                    {
                        strLine = this.replaceUseless(strLine);
                        if (strLine != "")
                        {
                            // The header test looks anywhere in the upper-cased line, so a comment
                            // containing "CREATE PROC" also starts a procedure.
                            if (strLine.ToUpper().Contains("ALT PROC") || strLine.ToUpper().Contains("ALTER PROC") ||
                                strLine.ToUpper().Contains("CREATE PROC"))
                            {
                                // The previous procedure is flushed and given fresh lists. Because
                                // this only happens when a name is pending, @ lines seen before
                                // the first header are credited to the first procedure.
                                if (strMethodName != "")
                                {
                                    this.BuildMethods(strMethodName, arVariableNames, arVariableTypes);
                                    strMethodName = "";
                                    arVariableNames = new ArrayList();
                                    arVariableTypes = new ArrayList();
                                }
                                // Takes the third word, as in "CREATE PROCEDURE name". The line needs
                                // at least three words, or the index throws.
                                strMethodName = strLine.Split(' ')[2];
                            }
                            // Lines inside a procedure's body that start with @ are collected as
                            // parameters too. A lone "@Id" with no second word throws at index 1.
                            if (strLine.StartsWith("@"))
                            {
                                arVariableNames.Add(strLine.Split(' ')[0].Replace("@", ""));
                                // TrimEnd strips the comma, so "@Id int," gives the name "Id" and
                                // the type "int". Only the first declaration on a line is read.
                                arVariableTypes.Add(strLine.Split(' ')[1].TrimEnd(','));
                            }
                        }
                    }
                }
                // Flushes the last procedure. If no header was found, no stub is built.
                if (strMethodName != "")
                {
                    this.BuildMethods(strMethodName, arVariableNames, arVariableTypes);
                }
                // "procs.sql" becomes "procs.cs", overwriting any existing file. The file is
                // written even when it is empty.
                File.WriteAllText(Path.ChangeExtension(fileName, ".cs"), this.strClassFile);
            }
            else
            {
                MessageBox.Show("File does not exists", "Code Swap", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
