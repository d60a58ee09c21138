/*
 * Holds an IP address string and a port number, and compares instances by both values rather than
 * by reference.
 */
namespace ValleRio.Windows
{
    class ConnectionDetials
    {
        internal ConnectionDetials(string ip, int port)
        {
            IPAddress = ip;
            PortNumber = port;
        }

        public string IPAddress;
        public int PortNumber;

        public override bool Equals(object obj)
        {
            var cmp = obj as ConnectionDetials;
            if (cmp == null)
                return false;
            return cmp.IPAddress == IPAddress && cmp.PortNumber == PortNumber;
        }

        public override int GetHashCode()
        {
            // Adds both field hashes, so any two instances that Equals matches also hash alike.
            return (IPAddress.GetHashCode() + PortNumber.GetHashCode()).GetHashCode();
        }
    }
}
