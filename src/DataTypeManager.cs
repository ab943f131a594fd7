/*
 * Enums naming the model series, their score keys, the active series and the supported languages.
 */
using UnityEngine;

public class DataTypeManager
{
    public enum ModelSeries
    {
        animal,
        dinosaur,
        fruit,
        oceam,
        vehicle,
    }
    public enum ScoreSeries
    {
        animal_Score,
        dinosaur_Score,
        fruit_Score,
        oceam_Score,
        vehicle_Score,
    }
    public enum SeriesActive
    {
        animal,
        dinosaur,
        fruit,
        ocean,
        vehicle,
    }
    /// <summary>
    /// ReadAssetData compares the names of these values with the LanguageFlag preference string.
    /// </summary>
    public enum Country
    {
        Chinese,
        English,
        Italian,
        Spanish,
        Germany,
        France
    }
}
