using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ChallengeEditor
{
    /// <summary>
    /// Base of every item in the scene tree. It keeps its parent, its XML element and its children
    /// in order; each child is also one of its Nodes, in the same order, so a TreeView shows the
    /// scene as it is written.
    /// </summary>
    abstract class GenericSceneItem:TreeNode
    {
        private GenericSceneItem parent;
        private XElement xml;
        internal List<GenericSceneItem> children = new List<GenericSceneItem>();

        /// <summary>
        /// Loads an item and, in order, an item for each child element. The children go through
        /// addChild, so subclasses see loaded children as they see added ones.
        /// </summary>
        public GenericSceneItem(GenericSceneItem parent, XElement child)
        {
            this.parent = parent;
            xml = child;
            Text = child.Name.LocalName;
            foreach (XElement element in child.Elements())
            {
                addChild(loadChild(element));
            }
        }

        /// <summary>
        /// A new item with an empty element; the caller adds it to the parent.
        /// </summary>
        public GenericSceneItem(GenericSceneItem parent, string name)
        {
            this.parent = parent;
            xml = new XElement(name);
            Text = name;
        }

        /// <summary>
        /// Element name to class; an element the editor has no class for is kept as Other.
        /// </summary>
        private GenericSceneItem loadChild(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "trigger":
                    return new Trigger(this, element);
                case "RuleSet":
                    return new RuleSet(this, element);
                case "spawnAreas":
                    return new SpawnArea(this, element);
                case "area":
                    return new Area(this, element);
                case "spawn":
                    return new Spawn(this, element);
                case "wave":
                    return new Wave(this, element);
                case "model":
                    return new Model(this, element);
                default:
                    return new Other(this, element);
            }
        }

        internal GenericSceneItem getParent()
        {
            return parent;
        }

        internal XElement getXML()
        {
            return xml;
        }

        /// <summary>
        /// The element's own text, without the text of its child elements.
        /// </summary>
        internal string xText()
        {
            return string.Concat(xml.Nodes().OfType<XText>().Select(text => text.Value));
        }

        protected virtual void addChild(GenericSceneItem child)
        {
            children.Add(child);
            Nodes.Add(child);
        }

        /// <summary>
        /// Adds a new child of a type name from getValidSubTypes; those names are class names, each
        /// with a public constructor that takes the parent.
        /// </summary>
        internal GenericSceneItem addNew(string typeName)
        {
            Type type = Type.GetType(typeof(GenericSceneItem).Namespace + "." + typeName);
            GenericSceneItem child = (GenericSceneItem)Activator.CreateInstance(type, this);
            addChild(child);
            return child;
        }

        internal virtual void remove(GenericSceneItem child)
        {
            removeChild(child);
        }

        internal void removeChild(GenericSceneItem child)
        {
            children.Remove(child);
            Nodes.Remove(child);
            childrenUpdated();
        }

        /// <summary>
        /// Moves a child one place up (-1) or down (+1) among its siblings; at either end it stays.
        /// </summary>
        internal void moveChild(GenericSceneItem child, int offset)
        {
            int index = children.IndexOf(child) + offset;
            if (index >= 0 && index < children.Count)
            {
                placeChild(child, index);
                childrenUpdated();
            }
        }

        private void placeChild(GenericSceneItem child, int index)
        {
            children.Remove(child);
            children.Insert(index, child);
            Nodes.Remove(child);
            Nodes.Insert(index, child);
        }

        /// <summary>
        /// Runs after a child is removed or moved.
        /// </summary>
        internal virtual void childrenUpdated()
        {
        }

        /// <summary>
        /// Loads the element as a child of this item's parent and puts it in this item's place. It
        /// is loaded before anything changes, so an element the items cannot read leaves the tree
        /// as it was; it is added through addChild, so the parent's own bookkeeping follows.
        /// </summary>
        internal void replaceInParentWith(XElement element, TableLayoutPanel panel)
        {
            GenericSceneItem item = parent.loadChild(element);
            int index = parent.children.IndexOf(this);
            parent.remove(this);
            parent.addChild(item);
            parent.placeChild(item, index);
            parent.childrenUpdated();
            if (item.TreeView != null)
            {
                item.TreeView.SelectedNode = item;
            }
            item.showControls(panel);
        }

        internal abstract void showControls(TableLayoutPanel panel);

        internal virtual string[] getValidSubTypes()
        {
            return new string[] { "Other" };
        }

        internal virtual bool canDelete()
        {
            return true;
        }

        /// <summary>
        /// One element a line, children indented two spaces more: an empty element closes with
        /// "/>", a leaf with text holds it on the same line.
        /// </summary>
        internal virtual void Write(StringBuilder sb, string indent)
        {
            simpleWrite(sb, indent);
            string name = xml.Name.LocalName;
            string text = xText();
            if (children.Count == 0 && text == "")
            {
                sb.AppendLine("/>");
            }
            else if (children.Count == 0)
            {
                sb.AppendLine(">" + new XText(text) + "</" + name + ">");
            }
            else
            {
                sb.AppendLine(">");
                foreach (GenericSceneItem item in children)
                {
                    item.Write(sb, indent + "  ");
                }
                sb.AppendLine(indent + "</" + name + ">");
            }
        }

        /// <summary>
        /// Writes the opening tag without its end, so Write can close it either way.
        /// </summary>
        internal virtual void simpleWrite(StringBuilder output, string indent)
        {
            output.Append(indent + "<" + xml.Name.LocalName);
            writeFormattedXmlAttributes(output);
        }

        internal virtual void writeFormattedXmlAttributes(StringBuilder output)
        {
            foreach (XAttribute attribute in xml.Attributes())
            {
                // XAttribute gives name="value" with the value escaped.
                output.Append(" " + attribute);
            }
        }
    }
}
