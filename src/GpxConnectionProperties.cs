/*
 * Abstract base for connection settings. Subclasses supply the key/value Properties map, and
 * Browsable(false) hides both members from property grids.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ers.Util;
using System.ComponentModel;

namespace Gpx
{
    public abstract class GpxConnectionProperties
    {
        protected GpxConnectionProperties()
        {
        }

        [Browsable(false)]
        public abstract Dictionary<String, String> Properties { get; }

        protected GpxNotificationMethod notificationMethod;
        [Browsable(false)]
        public GpxNotificationMethod NotificationMethod { get { return notificationMethod; } set { notificationMethod = value; } }
    }
}
