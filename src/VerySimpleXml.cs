public class VerySimpleXml {
	// Utilities to parse a simple XML document.


		// Indent by 1 tab per indent point.
		// This routine just filters out the generic indent and replaces it with tabs.
		public static string Indent(int num) {
			// Always yields at least one tab: Indent(0) and Indent(1) give one, Indent(3) gives
			// three.
			string indentString = "\t";
			for(int i = 0; i < num -1; i++) {
				indentString += "\t";
			}
			return(indentString);
		}


		// This routine starts a node. It provides the opening "<node>".
		public static string StartNode(string nodeName) {
			return '<' + nodeName + '>';
		}


		// This routine starts a node with indent. It provides the opening "<node>".
		public static string StartNode(string nodeName, int indent) {
			return(Indent(indent) + StartNode(nodeName));
		}


		// This routine ends a node. It provides the ending "</node>".
		public static string EndNode(string nodeName) {
			return "</" + nodeName + '>';
		}


		// This routine ends a node with indent. It provides the ending "</node>".
		public static string EndNode(string nodeName, int indent) {
			return(Indent(indent) + EndNode(nodeName));
		}

		// This routine returns a string containing the data of a non-nested node. ("node1>data1</node>")
		// Note: it is the responsibility of the calling routine to reset any call ptr to the input line (line).
		public static string NodeValue(string line, string nodeName) {
			string start = StartNode(nodeName);
			string end = EndNode(nodeName);
			// Uses the first opening and first closing tag in line; both must be present, closing
			// after opening. Example: "<a>5</a>" with "a": vStart 0+3=3, closing at 4, value "5".
			int vStart = line.IndexOf(start) + start.Length;
			return line.Substring(vStart, line.IndexOf(end) - vStart);
		}


		// end Class VerySimpleXml
}
