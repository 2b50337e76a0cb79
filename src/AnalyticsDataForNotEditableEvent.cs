/*
 * Groups three plain string fields into one analytics data value.
 */
using UnityEngine;

[SerializeField]
public struct AnalyticsDataForNotEditableEvent
{
    #region AnalyticsDataForNotEditableEvent
    public string data1;
    public string data2;
    public string data3;
    #endregion
}
