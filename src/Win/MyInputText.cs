/*
 * A caption label with a text box beside it. Its 220-pixel width matches the width FrmBaseInput
 * uses to wrap input rows.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 带标题的文本输入框：Text与TextBoxText是同一个值
	/// </summary>
	public class MyInputText : System.Windows.Forms.UserControl
	{
		private Label label = new Label();
		private TextBox textBox = new TextBox();

		public MyInputText(string Caption)
		{
			label.Text = Caption;
			label.SetBounds(0, 3, 80, 20);
			textBox.SetBounds(80, 0, 140, 21);
			Controls.Add(label);
			Controls.Add(textBox);
			Size = new System.Drawing.Size(220, 24);
		}

		public override string Text
		{
			// Text reads and writes the box, not the caption, so forms that read Text get the
			// typed value.
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}

		public string TextBoxText
		{
			get { return Text; }
			set { Text = value; }
		}
	}
}
