using System.Linq;
using Android.Views;
using AndroidRSC.Model;
using BrivaTia.Model.Models;
using ServiceModel.Enumerations;

namespace AndroidRSC.Fragments
{
    public partial class AreasFragment
    {
        /// <summary>
        /// Rebuilds _areas from the summary's area states (a point counts as a fault of its area
        /// while it is not restored) and hands them to the adapter on the UI thread.
        /// </summary>
        private void UpdateAreas(SystemSummary systemSummary)
        {
            if (Activity == null || !IsAdded || systemSummary == null)
            {
                return;
            }

            var points = _session.PointStatusCollection?.PointStatusList.Where(p => p.PointLogicalState != PointLogicalStates.Restore).ToList();
            var areas = systemSummary.AreaStatusList.Select(status =>
            {
                var faults = points?.Count(p => p.PrimaryAreaNumber == status.AreaNumber || p.SecondaryAreaNumber == status.AreaNumber) ?? 0;
                var area = new Area(status.AreaNumber, status.Description, status.AreaArmingState, faults, status.Alarms);
                area.ArmingStateText = _armingTerminologyText.AreaArmStateText.TryGetValue(area.ArmingState, out var text) ? text : area.ArmingState.ToString();
                var readyId = Resources.GetIdentifier(area.ReadyState.ToString(), "string", Activity.PackageName);
                area.ReadyStateText = readyId == 0 ? area.ReadyState.ToString() : GetString(readyId);
                return area;
            }).ToList();

            _activity.RunOnUiThread(() =>
            {
                _areas.Clear();
                _areas.AddRange(areas);
                _adapter.LoadData(_areas);
                _noAreasLabel.Visibility = _areas.Any() ? ViewStates.Gone : ViewStates.Visible;
                _adapter.NotifyDataSetChanged();
            });
        }
    }
}
