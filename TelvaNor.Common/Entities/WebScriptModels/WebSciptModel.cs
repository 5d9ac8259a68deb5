/*
 * Carries market quotes in six classes where every value, prices and percentages included, is kept
 * as text. BorsModel has its own shape, and the other five share one layout.
 */
namespace TelvaNor.Common.Entities.WebScriptModels
{
    /// <summary>
    /// This is the only shape with NikName, LastPrice and EndPrice. Callers must parse the strings
    /// before doing any arithmetic.
    /// </summary>
    public class BorsModel
    {
        public string Name { get; set; }
        public string NikName { get; set; }
        public string LastPrice { get; set; }
        public string Percent { get; set; }
        public string EndPrice { get; set; }
        public string Time { get; set; }
    }
    /// <summary>
    /// GoldModel, EnergyModel, CommoditiesModel, CurrencyModel and BasemetalModel have the same
    /// four fields. They are still distinct types, so one cannot be passed where another is
    /// expected.
    /// </summary>
    public class GoldModel
    {
        public string Name { get; set; }
        public string Price { get; set; }
        public string Time { get; set; }
        public string Percent { get; set; }
    }
    public class EnergyModel
    {
        public string Name { get; set; }
        public string Price { get; set; }
        public string Time { get; set; }
        public string Percent { get; set; }
    }
    public class CommoditiesModel
    {
        public string Name { get; set; }
        public string Price { get; set; }
        public string Time { get; set; }
        public string Percent { get; set; }
    }
    public class CurrencyModel
    {
        public string Name { get; set; }
        public string Price { get; set; }
        public string Time { get; set; }
        public string Percent { get; set; }
    }
    public class BasemetalModel
    {
        public string Name { get; set; }
        public string Price { get; set; }
        public string Time { get; set; }
        public string Percent { get; set; }
    }
}
