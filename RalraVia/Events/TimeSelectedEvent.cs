/*
 * Prism pub-sub event whose subscribers receive a DateTime payload.
 */
using System;
using Prism.Events;

namespace RalraVia.Events
{
    class TimeSelectedEvent: PubSubEvent<DateTime>
    {
    }
}
