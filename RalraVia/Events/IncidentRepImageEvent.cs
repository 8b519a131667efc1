/*
 * Prism pub-sub event that carries a byte array payload to subscribers.
 */
using Prism.Events;

namespace RalraVia.Events
{
    class IncidentRepImageEvent:PubSubEvent<byte[]>
    {
    }
}
