using System;

namespace TelvaNor.Common.Entities.Signals
{
    /// <summary>
    /// A trading signal. Levels are optional; CurrentPoint is the last target reached.
    /// </summary>
    public class Signal
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageSrc { get; set; }
        public string AllowedAmount { get; set; }
        public string Lever { get; set; }
        public string SignalType { get; set; }
        public string Status { get; set; }
        public double? Entry1 { get; set; }
        public double? Entry2 { get; set; }
        public double? Entry3 { get; set; }
        public double? Entry1Percent { get; set; }
        public double? Entry2Percent { get; set; }
        public double? Entry3Percent { get; set; }
        public double? StopLoss { get; set; }
        public double? Target1 { get; set; }
        public double? Target2 { get; set; }
        public double? Target3 { get; set; }
        public double? Target4 { get; set; }
        public double? Target5 { get; set; }
        public double? Target6 { get; set; }
        public double? CurrentPoint { get; set; }
        public DateTime CreatedDate { get; set; } = DateTime.Now;
    }
}
