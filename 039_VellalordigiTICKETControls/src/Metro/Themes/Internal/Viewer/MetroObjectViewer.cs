/*
 * Shows a MetroObject hierarchy in a form. The tree on the left is built lazily from decorators,
 * the property grid on the right shows the decorator of the selected node, a check box switches
 * between Xml and Normal view, and a toolbar button saves the enclosing MetroThemeCollection as
 * XML. The constructor wraps the root object with MetroDecoratorFactory and keeps it in _Root.
 * Every real tree node carries its decorator in Tag, which expansion, selection and refresh all
 * read back. Saving climbs Parent links, serializes the collection into memory with
 * ThemeCollectionFormatter, then re-emits its elements and attributes through an indenting
 * XmlWriter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal.Viewer
{
    internal class MetroObjectViewer : Form
    {
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView MetroObjectTreeView;
        private System.Windows.Forms.PropertyGrid MetroObjectPropertyGrid;
        private System.Windows.Forms.CheckBox XmlViewCheckBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton SaveButton;
        private System.Windows.Forms.ImageList Icons;
        /// <summary>
        /// The ImageList is created inside components, so disposing the container here also
        /// disposes it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Requerido para admitir el Diseñador de Windows Forms
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MetroObjectViewer));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.MetroObjectTreeView = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.XmlViewCheckBox = new System.Windows.Forms.CheckBox();
            this.MetroObjectPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.Icons = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.SaveButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.MetroObjectTreeView);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.MetroObjectPropertyGrid);
            this.splitContainer1.Size = new System.Drawing.Size(812, 558);
            this.splitContainer1.SplitterDistance = 438;
            this.splitContainer1.TabIndex = 0;
            // 
            // MetroObjectTreeView
            // 
            this.MetroObjectTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MetroObjectTreeView.HideSelection = false;
            this.MetroObjectTreeView.Location = new System.Drawing.Point(0, 0);
            this.MetroObjectTreeView.Name = "MetroObjectTreeView";
            this.MetroObjectTreeView.ShowNodeToolTips = true;
            this.MetroObjectTreeView.Size = new System.Drawing.Size(438, 530);
            this.MetroObjectTreeView.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.XmlViewCheckBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 530);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(438, 28);
            this.panel1.TabIndex = 1;
            // 
            // XmlViewCheckBox
            // 
            this.XmlViewCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.XmlViewCheckBox.AutoSize = true;
            this.XmlViewCheckBox.Checked = true;
            this.XmlViewCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.XmlViewCheckBox.Location = new System.Drawing.Point(361, 6);
            this.XmlViewCheckBox.Name = "XmlViewCheckBox";
            this.XmlViewCheckBox.Size = new System.Drawing.Size(74, 17);
            this.XmlViewCheckBox.TabIndex = 0;
            this.XmlViewCheckBox.Text = "XML View";
            this.XmlViewCheckBox.UseVisualStyleBackColor = true;
            this.XmlViewCheckBox.CheckedChanged += new System.EventHandler(this.OnXmlViewCheckedChanged);
            // 
            // MetroObjectPropertyGrid
            // 
            this.MetroObjectPropertyGrid.CommandsVisibleIfAvailable = false;
            this.MetroObjectPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MetroObjectPropertyGrid.HelpVisible = false;
            this.MetroObjectPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this.MetroObjectPropertyGrid.Name = "MetroObjectPropertyGrid";
            this.MetroObjectPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.MetroObjectPropertyGrid.Size = new System.Drawing.Size(370, 558);
            this.MetroObjectPropertyGrid.TabIndex = 0;
            this.MetroObjectPropertyGrid.ToolbarVisible = false;
            // 
            // Icons
            // 
            this.Icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Icons.ImageStream")));
            this.Icons.TransparentColor = System.Drawing.Color.Transparent;
            this.Icons.Images.SetKeyName(0, "None.png");
            this.Icons.Images.SetKeyName(1, "Base.png");
            this.Icons.Images.SetKeyName(2, "Color.png");
            this.Icons.Images.SetKeyName(3, "Copy.png");
            this.Icons.Images.SetKeyName(4, "MetroDisplayState.png");
            this.Icons.Images.SetKeyName(5, "MetroObjectStatus.png");
            this.Icons.Images.SetKeyName(6, "MetroObjectTheme.png");
            this.Icons.Images.SetKeyName(7, "MetroTheme.png");
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SaveButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(812, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "MainToolStrip";
            // 
            // SaveButton
            // 
            this.SaveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SaveButton.Image = ((System.Drawing.Image)(resources.GetObject("SaveButton.Image")));
            this.SaveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(23, 22);
            this.SaveButton.Text = "Save";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // MetroObjectViewer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(812, 583);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "MetroObjectViewer";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ThemeCollectionViewer";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        /// <summary>
        /// _Root wraps the object given to the constructor, and its Tag is cast to MetroObject when
        /// saving; components owns the ImageList and is released in Dispose.
        /// </summary>
        private MetroDecorator _Root; private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first because View reads the check box. The view is set on
        /// _Root before the first nodes are built so they get matching text, and the tree handlers
        /// are attached only after the initial fill.
        /// </summary>
        public MetroObjectViewer([NotNull] MetroObject root)
        {
            if (root == null) throw new ArgumentNullException("root");

            InitializeComponent();

            _Root = MetroDecoratorFactory.Create(root, null);

            _Root.View = this.View;

            AddChildren(this.MetroObjectTreeView.Nodes, _Root);

            this.MetroObjectTreeView.AfterSelect += ThemeTreeViewAfterSelect;
            this.MetroObjectTreeView.BeforeExpand += OnThemeTreeViewBeforeExpand;
        }

        /// <summary>
        /// Clearing first matters on lazy expansion: it removes the placeholder node before the
        /// real children are added, so a node never shows both.
        /// </summary>
        private void AddChildren(TreeNodeCollection collection, MetroDecorator value)
        {
            if (collection.Count > 0)
                collection.Clear();

            foreach (MetroDecorator cd in value.Children)
                collection.Add(CreateNode(cd));
        }

        private TreeNode CreateNode([NotNull] MetroDecorator value)
        {
            if (value == null) throw new ArgumentNullException("value");
            int icon = (int)value.Icon;

            var result = new TreeNode
                {
                    Text = value.Text,
                    NodeFont = value.Font,
                    ForeColor = value.ForeColor,
                    BackColor = value.BackColor,
                    SelectedImageIndex = icon,
                    ImageIndex = icon,
                    ToolTipText = value.ToolTipText,
                    Tag = value
                };

            // A node that may have children gets one placeholder with empty text and a null Tag,
            // so the tree draws an expand button without building the subtree;
            // OnThemeTreeViewBeforeExpand replaces it on first expansion.
            if (value.MayHaveChildren)
                result.Nodes.Add(string.Empty);

            return result;
        }

        private void OnThemeTreeViewBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeNode node = e.Node;
            // Exactly one child with a null Tag marks an unexpanded node, since every node from
            // CreateNode has a decorator Tag; after the first expansion this test fails and the
            // children are not rebuilt.
            if (node.Nodes.Count == 1 && node.Nodes[0].Tag == null)
                AddChildren(node.Nodes, (MetroDecorator)node.Tag);
        }

        private void OnXmlViewCheckedChanged(object sender, EventArgs e)
        {
            // The root view is set before the refresh so the decorator properties read by
            // UpdateNodes reflect the new mode; BeginUpdate and EndUpdate stop the tree from
            // repainting after each node.
            _Root.View = View;
            this.MetroObjectTreeView.BeginUpdate();
            UpdateNodes(this.MetroObjectTreeView.Nodes);
            this.MetroObjectTreeView.EndUpdate();
        }

        private DecoratorView View
        {
            // The check box starts checked, so the viewer opens in Xml view.
            get { return this.XmlViewCheckBox.Checked ? DecoratorView.Xml : DecoratorView.Normal; }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // Starting from the object behind the root decorator, Parent links are followed until
            // a MetroThemeCollection is found; if the chain ends without one, the save fails with
            // InvalidOperationException.
            MetroObject root = (MetroObject)_Root.Tag;

            while (root != null && !(root is MetroThemeCollection))
                root = root.Parent;

            if (root == null)
                throw new InvalidOperationException();

            SaveMetroThemeCollection((MetroThemeCollection) root);
        }

        private void ThemeTreeViewAfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode node = e.Node;
            // The grid shows the decorator stored in Tag, not the MetroObject itself.
            this.MetroObjectPropertyGrid.SelectedObject = node.Tag;
        }

        private static void SaveMetroThemeCollection([NotNull] MetroThemeCollection value)
        {
            if (value == null) throw new ArgumentNullException("value");

            using (var dlg = new SaveFileDialog
                                 {
                                     AddExtension = true,
                                     DefaultExt = ".xml",
                                     RestoreDirectory = true,
                                     Title = "Save MetroThemeCollection",
                                     OverwritePrompt = true
                                 })
            {
                // Nothing is written if the dialog is cancelled; FileMode.Create replaces an
                // existing file, which the dialog has already confirmed through OverwritePrompt.
                if (dlg.ShowDialog() == DialogResult.OK)
                    using (var stream = new FileStream(dlg.FileName, System.IO.FileMode.Create))
                        WriteMetroThemeCollection(value, stream);
            }
        }

        /// <summary>
        /// Each node property is assigned only when it differs from the decorator's value, with
        /// fonts and colors compared through MetroComparerProvider, so an unchanged node is left
        /// untouched.
        /// </summary>
        private static void UpdateNode(MetroDecorator decorator, TreeNode node)
        {
            int icon = (int)decorator.Icon;

            if (node.Text != decorator.Text)
                node.Text = decorator.Text;

            if (!MetroComparerProvider<Font>.Default.Equals(node.NodeFont, decorator.Font))
                node.NodeFont = decorator.Font;

            if (!MetroComparerProvider<Color>.Default.Equals(node.ForeColor, decorator.ForeColor))
                node.ForeColor = decorator.ForeColor;

            if (!MetroComparerProvider<Color>.Default.Equals(node.BackColor, decorator.BackColor))
                node.BackColor = decorator.BackColor;

            if (node.SelectedImageIndex != icon)
                node.SelectedImageIndex = icon;

            if (node.ImageIndex != icon)
                node.ImageIndex = icon;

            if (node.ToolTipText != decorator.ToolTipText)
                node.ToolTipText = decorator.ToolTipText;
        }

        private static void UpdateNodes(TreeNodeCollection nodes)
        {
            // Walks the already built nodes depth-first; a node without a decorator Tag, such as
            // an expansion placeholder, is skipped together with its subtree.
            foreach (var node in nodes.Cast<TreeNode>())
            {
                var decorator = node.Tag as MetroDecorator;

                if (decorator != null)
                {
                    UpdateNode(decorator, node);
                    UpdateNodes(node.Nodes);
                }
            }
        }

        /// <summary>
        /// The formatter's output is buffered in memory and rewound, then read back as an XML
        /// fragment with whitespace ignored and copied into indented UTF-8 without an XML
        /// declaration. Only element starts, attributes and element ends are copied; any other node
        /// type, such as text or comments, throws InvalidOperationException.
        /// </summary>
        private static void WriteMetroThemeCollection([NotNull] MetroThemeCollection value, [NotNull] Stream outputStream)
        {
            if (value == null) throw new ArgumentNullException("value");

            using (var input = new MemoryStream())
            {
                var formatter = new ThemeCollectionFormatter();
                formatter.Serialize(input, value);
                input.Seek(0, SeekOrigin.Begin);

                var xmlWriterSettings = new XmlWriterSettings
                    {
                        Indent = true,
                        CheckCharacters = true,
                        OmitXmlDeclaration = true,
                        NewLineHandling = NewLineHandling.Replace,
                        NewLineOnAttributes = false,
                        Encoding = Encoding.UTF8
                    };

                using (var output = XmlWriter.Create(outputStream, xmlWriterSettings))
                {
                    var xmlReaderSettings = new XmlReaderSettings
                        {
                            ConformanceLevel = ConformanceLevel.Fragment,
                            IgnoreWhitespace = true
                        };

                    using (var reader = XmlReader.Create(input, xmlReaderSettings))
                    {
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    // IsEmptyElement must be read before MoveToNextAttribute moves
                                    // the reader onto the attributes; a self-closing element
                                    // produces no EndElement node, so it is closed right here.
                                    bool empty = reader.IsEmptyElement;
                                    output.WriteStartElement(reader.LocalName);

                                    while (reader.MoveToNextAttribute())
                                        output.WriteAttributeString(reader.Name, reader.Value);

                                    if (empty)
                                        output.WriteEndElement();

                                    break;
                                case XmlNodeType.EndElement:
                                    output.WriteEndElement();
                                    break;
                                default:
                                    throw new InvalidOperationException();
                            }
                        }
                    }
                }
            }
        }
    }
}
