/*
 * Adds one public integer field, relN, to the inherited CommandValue members.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using TPO.Command;


namespace dlms_vers_v1
{
    class RelayCommandValue : CommandValue
    {
        public int relN;
    }
}
