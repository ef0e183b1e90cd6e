using System;
using Ixdalin.Core.Enumerations;

namespace ServiceModel.Model
{
    /// <summary>
    /// One panel event delivered by push.
    /// </summary>
    public class PushMessage
    {
        public string UId { get; set; }
        public ProductIds ProductId { get; set; }
        public int? Sequence { get; set; }
        public DateTime Timestamp { get; set; }
        public int EventId { get; set; }
        public int ParamOne { get; set; }
        public int ParamTwo { get; set; }

        public override string ToString()
        {
            return string.Format("UId: {0}; ProductId: {1}; Seq#: {2}; Timestamp: {3}; EventId: {4}; ParamOne: {5}; ParamTwo: {6}",
                UId, ProductId, Sequence, Timestamp, EventId, ParamOne, ParamTwo);
        }
    }
}
