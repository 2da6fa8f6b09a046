/*
 * XML-serializable point with X and Y stored as attributes; XmlSerializer needs the parameterless
 * constructor.
 */
using System.Xml.Serialization;

namespace Jalredex.MPJ6Controller.Configuration.User
{
	[XmlRoot("Position")]
	public class Position
	{
		[XmlAttribute("X")]
		public double X { get; set; }

		[XmlAttribute("Y")]
		public double Y { get; set; }

		public Position()
		{
		}

		public Position(double x, double y)
		{
			X = x;
			Y = y;
		}
	}
}
