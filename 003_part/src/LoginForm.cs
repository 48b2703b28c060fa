/*
 * Builds a small login window with a handle box, a password box masked with asterisks, and Login
 * and Cancel buttons, then writes a log line when it loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

public class LoginForm : Form
{
	private IContainer components = null;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox textBox1;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.TextBox textBox2;
	private System.Windows.Forms.Button button1;
	private System.Windows.Forms.Button button2;
	
	protected override void Dispose(bool disposing)
	{
		if(disposing && (components != null)) components.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.label1 = new System.Windows.Forms.Label();
		this.textBox1 = new System.Windows.Forms.TextBox();
		this.label2 = new System.Windows.Forms.Label();
		this.textBox2 = new System.Windows.Forms.TextBox();
		this.button1 = new System.Windows.Forms.Button();
		this.button2 = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(12, 15);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(44, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "Handle:";
		// 
		// textBox1
		// 
		this.textBox1.Location = new System.Drawing.Point(73, 12);
		this.textBox1.Name = "textBox1";
		this.textBox1.Size = new System.Drawing.Size(122, 20);
		this.textBox1.TabIndex = 1;
		this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(12, 41);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(56, 13);
		this.label2.TabIndex = 2;
		this.label2.Text = "Password:";
		// 
		// textBox2
		// 
		this.textBox2.Location = new System.Drawing.Point(73, 38);
		this.textBox2.Name = "textBox2";
		this.textBox2.PasswordChar = '*';
		this.textBox2.Size = new System.Drawing.Size(122, 20);
		this.textBox2.TabIndex = 3;
		// 
		// button1
		// 
		this.button1.Location = new System.Drawing.Point(120, 65);
		this.button1.Name = "button1";
		this.button1.Size = new System.Drawing.Size(75, 23);
		this.button1.TabIndex = 4;
		this.button1.Text = "Login";
		this.button1.UseVisualStyleBackColor = true;
		// 
		// button2
		// 
		this.button2.Location = new System.Drawing.Point(15, 65);
		this.button2.Name = "button2";
		this.button2.Size = new System.Drawing.Size(75, 23);
		this.button2.TabIndex = 5;
		this.button2.Text = "Cancel";
		this.button2.UseVisualStyleBackColor = true;
		// 
		// LoginForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(207, 100);
		this.Controls.Add(this.button2);
		this.Controls.Add(this.button1);
		this.Controls.Add(this.textBox2);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.textBox1);
		this.Controls.Add(this.label1);
		this.Name = "LoginForm";
		this.Text = "solvoBex Login";
		this.Load += new System.EventHandler(this.LoginForm_Load);
		this.ResumeLayout(false);
		this.PerformLayout();
	
	}

	public LoginForm()
	{
		// Must run first, because it creates every control field and subscribes LoginForm_Load.
		InitializeComponent();
	}

	private void textBox1_TextChanged(object sender, EventArgs e)
	{
		
	}
	
	private void LoginForm_Load(object sender, EventArgs e)
	{
		
		fenneLix.Log("LoginForm.LoginForm_Load()");
	}
}
