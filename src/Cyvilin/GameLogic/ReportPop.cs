/*
 * Pairs a report instance id with an integer pop count, both written as XML attributes; the
 * parameterless constructor lets XmlSerializer create instances.
 */
using System.Xml.Serialization;

namespace Cyvilin.GameLogic
{
    public class ReportPop
    {
        [XmlAttribute]
        public string id; // report instance id
        [XmlAttribute]
        public int pop;

        public ReportPop()
        {

        }

        public ReportPop(string id, int pop)
        {
            this.id = id;
            this.pop = pop;
        }
    }
}
