/*
 * Holds the conference state of each address as an array of MAddressState.
 */
namespace TrackingControl.Common.Model.Hdvc
{
    public class HdvcConfInfo
    {
        public MAddressState[] address_state;
    }
}
