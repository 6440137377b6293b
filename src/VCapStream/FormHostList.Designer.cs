namespace VCapStream
{
    partial class FormHostList
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHostList));
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_Apply = new System.Windows.Forms.Button();
            this.lst_Host = new System.Windows.Forms.ListView();
            this.popMenu1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.popMenu_Add = new System.Windows.Forms.ToolStripMenuItem();
            this.popMenu_Insert = new System.Windows.Forms.ToolStripMenuItem();
            this.popMenu_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.popMenu_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.popMenu_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.popMenu_Paste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.popMenu_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.popMenu_SelectNone = new System.Windows.Forms.ToolStripMenuItem();
            this.popMenu1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_Apply
            // 
            resources.ApplyResources(this.btn_Apply, "btn_Apply");
            this.btn_Apply.Name = "btn_Apply";
            this.btn_Apply.UseVisualStyleBackColor = true;
            this.btn_Apply.Click += new System.EventHandler(this.btn_Apply_Click);
            // 
            // lst_Host
            // 
            resources.ApplyResources(this.lst_Host, "lst_Host");
            this.lst_Host.ContextMenuStrip = this.popMenu1;
            this.lst_Host.FullRowSelect = true;
            this.lst_Host.GridLines = true;
            this.lst_Host.HideSelection = false;
            this.lst_Host.Name = "lst_Host";
            this.lst_Host.UseCompatibleStateImageBehavior = false;
            this.lst_Host.View = System.Windows.Forms.View.Details;
            // 
            // popMenu1
            // 
            resources.ApplyResources(this.popMenu1, "popMenu1");
            this.popMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.popMenu_Add,
            this.popMenu_Insert,
            this.popMenu_Delete,
            this.popMenu_Edit,
            this.popMenu_Copy,
            this.popMenu_Paste,
            this.toolStripSeparator1,
            this.popMenu_SelectAll,
            this.popMenu_SelectNone});
            this.popMenu1.Name = "popMenu1";
            // 
            // popMenu_Add
            // 
            resources.ApplyResources(this.popMenu_Add, "popMenu_Add");
            this.popMenu_Add.Name = "popMenu_Add";
            this.popMenu_Add.Click += new System.EventHandler(this.popMenu_Add_Click);
            // 
            // popMenu_Insert
            // 
            resources.ApplyResources(this.popMenu_Insert, "popMenu_Insert");
            this.popMenu_Insert.Name = "popMenu_Insert";
            this.popMenu_Insert.Click += new System.EventHandler(this.popMenu_Insert_Click);
            // 
            // popMenu_Delete
            // 
            resources.ApplyResources(this.popMenu_Delete, "popMenu_Delete");
            this.popMenu_Delete.Name = "popMenu_Delete";
            this.popMenu_Delete.Click += new System.EventHandler(this.popMenu_Delete_Click);
            // 
            // popMenu_Edit
            // 
            resources.ApplyResources(this.popMenu_Edit, "popMenu_Edit");
            this.popMenu_Edit.Name = "popMenu_Edit";
            this.popMenu_Edit.Click += new System.EventHandler(this.popMenu_Edit_Click);
            // 
            // popMenu_Copy
            // 
            resources.ApplyResources(this.popMenu_Copy, "popMenu_Copy");
            this.popMenu_Copy.Name = "popMenu_Copy";
            this.popMenu_Copy.Click += new System.EventHandler(this.popMenu_Copy_Click);
            // 
            // popMenu_Paste
            // 
            resources.ApplyResources(this.popMenu_Paste, "popMenu_Paste");
            this.popMenu_Paste.Name = "popMenu_Paste";
            this.popMenu_Paste.Click += new System.EventHandler(this.popMenu_Paste_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // popMenu_SelectAll
            // 
            resources.ApplyResources(this.popMenu_SelectAll, "popMenu_SelectAll");
            this.popMenu_SelectAll.Name = "popMenu_SelectAll";
            this.popMenu_SelectAll.Click += new System.EventHandler(this.popMenu_SelectAll_Click);
            // 
            // popMenu_SelectNone
            // 
            resources.ApplyResources(this.popMenu_SelectNone, "popMenu_SelectNone");
            this.popMenu_SelectNone.Name = "popMenu_SelectNone";
            this.popMenu_SelectNone.Click += new System.EventHandler(this.popMenu_SelectNone_Click);
            // 
            // FormHostList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lst_Host);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Apply);
            this.Name = "FormHostList";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormConnectRemote_FormClosing);
            this.Load += new System.EventHandler(this.FormConnectRemote_Load);
            this.popMenu1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_Apply;
        private System.Windows.Forms.ListView lst_Host;
        private System.Windows.Forms.ContextMenuStrip popMenu1;
        private System.Windows.Forms.ToolStripMenuItem popMenu_Add;
        private System.Windows.Forms.ToolStripMenuItem popMenu_Insert;
        private System.Windows.Forms.ToolStripMenuItem popMenu_Delete;
        private System.Windows.Forms.ToolStripMenuItem popMenu_SelectAll;
        private System.Windows.Forms.ToolStripMenuItem popMenu_SelectNone;
        private System.Windows.Forms.ToolStripMenuItem popMenu_Copy;
        private System.Windows.Forms.ToolStripMenuItem popMenu_Edit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem popMenu_Paste;
    }
}
