/*
 * Holds one time span as a start and an end DateTime.
 */
using System;

namespace Mobile.DOL.Common
{
    public class Schedule
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
