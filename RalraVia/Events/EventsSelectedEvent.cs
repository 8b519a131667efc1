/*
 * Prism pub-sub event whose subscribers receive a ClsEvents payload.
 */
using Prism.Events;

using RalraVia.Models;

namespace RalraVia.Events
{
    class EventsSelectedEvent : PubSubEvent<ClsEvents>
    {
    }
}
