/*
 * Maps grid data to and from the flat field save format, one element per cell with its position,
 * owner, troops and barrier, and writes it to the file named field under the strategy's prefix.
 */
using Map.Data;
using Map.Locations.Data;

namespace Persistent.Strategy
{
    public class FieldSave : SaveStrategy<GridData, FieldSaveData>
    {
        public override string FileName => "field";
        public FieldSave(ISavable<GridData> savable, string filePrefix) 
            : base(savable, filePrefix) { }

        protected override FieldSaveData MapToSave(GridData data)
        {
            var save = new FieldSaveData();

            foreach (var elem in data.gridData)
            {
                // InBattle is not copied, so it is never saved, and loaded cells start with it
                // false.
                var fieldsSaveDataElement = new FieldDataElement
                {
                    PlayerId = elem.LocationData.PlayerId,
                    TroopsCount = elem.LocationData.TroopsCount,
                    Barrier = elem.LocationData.Barrier,
                    pos = new PositionData(elem.GridPosition)
                };

                save.fieldData.Add(fieldsSaveDataElement);
            }

            return save;
        }

        protected override GridData MapToData(FieldSaveData save)
        {
            var data = new GridData();

            foreach (var elem in save.fieldData)
            {
                // The nested initializer sets fields on the LocationData that GridLocationData
                // already creates, so the default owner of -1 is overwritten by the saved one.
                var gridLocationData = new GridLocationData
                {
                    GridPosition = elem.pos.ToVector2Int(),
                    LocationData =
                        {
                            PlayerId = elem.PlayerId,
                            TroopsCount = elem.TroopsCount,
                            Barrier = elem.Barrier,
                        }
                };

                data.gridData.Add(gridLocationData);
            }

            return data;
        }
    }
}
