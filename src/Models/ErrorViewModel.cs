/*
 * Carries the request id for the error page, shown only when non-empty.
 */
using System;

namespace CDA.Viewer.Models
{
    public class ErrorViewModel
    {
        public string RequestId { get; set; }

        public bool ShowRequestId => !String.IsNullOrEmpty(RequestId);
    }
}
