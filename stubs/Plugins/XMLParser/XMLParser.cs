// Stand-in for the lightweight XMLParser (XMLParser, XMLNode, XMLNodeList), handing on to System.Xml.
// A node maps each child element name to the list of those children, "@name" to an attribute value and
// "_text" to its text; a path such as "A>0>B>0>@width" walks names and list indexes.
using System.Collections;
using System.Xml;

public class XMLNode : Hashtable
{
	public XMLNodeList GetNodeList(string path)
	{
		return Walk(path) as XMLNodeList;
	}

	public string GetValue(string path)
	{
		return Walk(path) as string;
	}

	object Walk(string path)
	{
		object at = this;
		foreach (string part in path.Split('>'))
		{
			int i;
			if (at is XMLNode node)
			{
				at = node[part];
			}
			else if (at is XMLNodeList list && int.TryParse(part, out i) && i >= 0 && i < list.Count)
			{
				at = list[i];
			}
			else
			{
				return null;
			}
		}
		return at;
	}
}

public class XMLNodeList : ArrayList
{
}

public class XMLParser
{
	/// <summary>The returned node holds the document element under its name.</summary>
	public XMLNode Parse(string content)
	{
		var doc = new XmlDocument();
		doc.LoadXml(content);
		var root = new XMLNode();
		Add(root, doc.DocumentElement);
		return root;
	}

	static void Add(XMLNode parent, XmlElement e)
	{
		var node = new XMLNode();
		foreach (XmlAttribute a in e.Attributes)
		{
			node["@" + a.Name] = a.Value;
		}
		string text = "";
		foreach (XmlNode child in e.ChildNodes)
		{
			if (child is XmlElement ce)
			{
				Add(node, ce);
			}
			else if (child is XmlText || child is XmlCDataSection)
			{
				text += child.Value;
			}
		}
		node["_text"] = text;
		if (!(parent[e.Name] is XMLNodeList list))
		{
			parent[e.Name] = list = new XMLNodeList();
		}
		list.Add(node);
	}
}
