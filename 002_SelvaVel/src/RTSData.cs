/*
 * Accumulates HP change totals into an hp_change_detail_val, with one counter per cause plus an
 * overall sum. StatisticData files each change by its type code, and Clear resets every counter.
 */
using System.Data.SqlTypes;

public class RTSData
{
    public hp_change_detail_val detail;
    public void Clear()
    {
        detail.byattack = 0;
        detail.byoverspeed = 0;
        detail.byoverfreq = 0;
        detail.byoverpower = 0;
        detail.byoverheat = 0;
        detail.bymoduleoffline = 0;
        detail.bypunish = 0;
        detail.bykill = 0;
        detail.bycrash = 0;
        detail.bywifioffline = 0;
        detail.all = 0;
    }
    public void StatisticData(int val,int hpChangeType)
    {
        // Codes 1, 2 and 4 all count as attack; each other listed code has its own counter.
        // Example: calls with (30, 2) then (10, 8) leave byattack 30, byoverspeed 10 and all 40.
        switch (hpChangeType)
        {
            case 1:
            case 2:
            case 4:
                detail.byattack += val;
                break;
            case 8:
                detail.byoverspeed += val;
                break;
            case 7:
                detail.byoverfreq += val;
                break;
            case 6:
                detail.byoverpower += val;
                break;
            case 9:
                detail.byoverheat += val;
                break;
            case 10:
                detail.bymoduleoffline += val;
                break;
            case 5:
                detail.bypunish += val;
                break;
            case 12:
                detail.bykill += val;
                break;
            case 3:
                detail.bycrash += val;
                break;
            case 11:
                detail.bywifioffline += val;
                break;
            default:
                // Unknown codes return before all is updated, so all stays the sum of the
                // categorized counters.
                return;
        }
        detail.all += val;
    }
}
