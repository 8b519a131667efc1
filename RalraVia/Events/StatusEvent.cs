/*
 * Prism pub-sub event whose subscribers receive a string payload.
 */
using Prism.Events;

namespace RalraVia.Events
{
    class StatusEvent:PubSubEvent<string>
    {
    }
}
