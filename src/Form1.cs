/*
 * Turns a comma-separated SQL parameter list typed into txtSQL into a C# method stub shown in
 * txtCS when Convert is clicked. Each part's first word is taken as the parameter name and its
 * second word as the type. INT and DATETIME become typed parameters, and any other type becomes a
 * string sent as VarChar. The method name and procedure name stay as the fixed placeholders
 * METHODNAME and SP_NAME.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SQLToCSCodeGenerator
{
    public class Form1 : Form
    {
        private TextBox txtSQL;
        private TextBox txtCS;
        private Button btnConvert;
        private IContainer components = null;

        public Form1()
        {
            this.InitializeComponent();
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            // strCSMethod gathers one AddParam line per part, while strAllParams gathers the
            // parameter declarations, each ending in ", ".
            var strCSMethod = "";
            var strAllParams = "";
            // Line breaks are removed, so the lines join with no space between them.
            var strSQL = this.txtSQL.Text.Replace(Environment.NewLine, "");
            // A trailing comma leaves an empty last part, which has no second word and throws at
            // the switch.
            var strParts = strSQL.Split(',');
            foreach (var strPart in strParts)
            {
                var strSPlitedString = strPart.Trim().Split(' ');
                // The part is trimmed, so a space after the comma does not shift the words. Index 1
                // must hold the type. A part with no space throws IndexOutOfRangeException.
                switch (strSPlitedString[1].ToUpper())
                {
                    // The type is matched after ToUpper, so "@Id int" gives "int intId, " and
                    // AddParam(SqlDbType.Int, "Id", intId.ToString()).
                    case "INT":
                        strAllParams += "int int" + strSPlitedString[0].Replace("@", "") + ", ";
                        strCSMethod += "db.AddParam(SqlDbType.Int, \"" + strSPlitedString[0].Replace("@", "") + "\", int" +
                                       strSPlitedString[0].Replace("@", "") + ".ToString());" + Environment.NewLine;
                        break;
                    case "DATETIME":
                        strAllParams += "DateTime dt" + strSPlitedString[0].Replace("@", "") + ", ";
                        strCSMethod += "db.AddParam(SqlDbType.DateTime, \"" + strSPlitedString[0].Replace("@", "") +
                                       "\", dt" +
                                       strSPlitedString[0].Replace("@", "") + ".ToString());" + Environment.NewLine;
                        break;
                    // A sized type such as "VARCHAR(50)" does not equal any case, so it lands
                    // here.
                    default:
                        strAllParams += "string str" + strSPlitedString[0].Replace("@", "") + ", ";
                        strCSMethod += "db.AddParam(SqlDbType.VarChar, \"" + strSPlitedString[0].Replace("@", "") +
                                       "\", str" +
                                       strSPlitedString[0].Replace("@", "") + ".ToString());" + Environment.NewLine;
                        break;
                }
            }

            // Remove drops the last ", ". Every part appends one, so the string holds at least two
            // characters here.
            strAllParams = "public void METHODNAME(" + strAllParams.Remove(strAllParams.Length - 2) + "){" +
                           Environment.NewLine;
            strAllParams += Environment.NewLine;
            strAllParams += "clsDBTransaction db = new clsDBTransaction(\"SP_NAME\");" + Environment.NewLine;
            strAllParams += strCSMethod + Environment.NewLine;
            strAllParams += "db.Execute();" + Environment.NewLine;
            strAllParams += "}";

            this.txtCS.Text = strAllParams;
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
        /// Places the input box above the Convert button and the output box below it, and wires
        /// Click to btnConvert_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtSQL = new TextBox();
            this.txtCS = new TextBox();
            this.btnConvert = new Button();
            this.SuspendLayout();
            this.txtSQL.Location = new System.Drawing.Point(13, 13);
            this.txtSQL.Multiline = true;
            this.txtSQL.Name = "txtSQL";
            this.txtSQL.ScrollBars = ScrollBars.Vertical;
            this.txtSQL.Size = new System.Drawing.Size(908, 212);
            this.txtSQL.TabIndex = 0;
            this.txtCS.Location = new System.Drawing.Point(13, 272);
            this.txtCS.Multiline = true;
            this.txtCS.Name = "txtCS";
            this.txtCS.ScrollBars = ScrollBars.Vertical;
            this.txtCS.Size = new System.Drawing.Size(908, 394);
            this.txtCS.TabIndex = 1;
            this.btnConvert.Location = new System.Drawing.Point(13, 236);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(75, 23);
            this.btnConvert.TabIndex = 2;
            this.btnConvert.Text = "Convert";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new EventHandler(this.btnConvert_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(947, 704);
            this.Controls.Add(this.btnConvert);
            this.Controls.Add(this.txtCS);
            this.Controls.Add(this.txtSQL);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
