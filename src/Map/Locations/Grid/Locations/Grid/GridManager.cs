/*
 * Builds and owns the grid of cell objects, keyed by grid position. It answers the queries the
 * turn managers use: a cell's world position, cell data lookup, neighbours and whether a player
 * may enter a cell. As the savable for the field save, it hands out the cells' data on save and
 * rebuilds all cells before applying loaded data.
 */
using System.Collections.Generic;
using Map.Locations.Data;
using Persistent;
using UnityEngine;
using Utils;

namespace Map.Locations.Grid.Locations.Grid
{
    public partial class GridManager : Singleton<GridManager>, ISavable<GridData>
    {
        [SerializeField] private float CellSize = 1f;

        [SerializeField] private Vector2Int MapSize;
        [SerializeField] private Vector3 Offset;

        [SerializeField] private GridCell cellPrefab;

        /// <summary>
        /// Nine offsets: the cell itself, then its eight surrounding cells; GetNeighbours skips the
        /// zero entry unless addSelf is set.
        /// </summary>
        private static readonly Vector2Int[] NeighbourOffsets =
        {
            Vector2Int.zero, Vector2Int.up, Vector2Int.down, Vector2Int.left, Vector2Int.right,
            new(1, 1), new(1, -1),
            new(-1, 1), new(-1, -1)
        };

        /// <summary>
        /// Filled by BuildGrid with one cell for each position from 0 to MapSize-1 on each axis.
        /// </summary>
        private readonly Dictionary<Vector2Int, GridCell> cells = new Dictionary<Vector2Int, GridCell>();

        /// <summary>
        /// Covers the same positions as the built cells and serves LocationExists as its bounds
        /// check.
        /// </summary>
        private RectInt mapBound;

        private void Start()
        {
            InitGrid();
        }

        public GridData SaveData()
        {
            GridData data = new GridData();
            foreach (var c in cells)
            {
                if (c.Value.Data == null)
                {
                    continue;
                }

                // Each entry refers to the cell's own LocationData object rather than a copy; the
                // save strategy copies the values when it writes the file.
                var gridData = new GridLocationData
                {
                    GridPosition = c.Key,
                    LocationData = c.Value.Data
                };
                data.gridData.Add(gridData);
            }

            return data;
        }

        public void LoadData(GridData data)
        {
            // Removes the old cell objects, then builds a fresh set of cells.
            foreach (var cell in cells.Values)
            {
                Destroy(cell.gameObject);
            }

            // BuildGrid overwrites each key, so the dictionary ends up holding only the new cells,
            // and Unity destroys the old objects at the end of the frame.
            InitGrid();

            foreach (var gridData in data.gridData)
            {
                // Every saved position must lie inside MapSize, or the dictionary lookup in
                // PlaceLocation throws.
                PlaceLocation(gridData.GridPosition, gridData.LocationData);
            }
        }

        private void InitGrid()
        {
            mapBound = new RectInt(0, 0, MapSize.x, MapSize.y);

            BuildGrid();
        }

        private void BuildGrid()
        {
            for (int x = 0; x < MapSize.x; x++)
            {
                for (int y = 0; y < MapSize.y; y++)
                {
                    var gridPos = new Vector2Int(x, y);

                    var cell = Instantiate(cellPrefab, GridToWorld(gridPos), Quaternion.identity, transform);
                    cell.gridPos = gridPos;
                    cells[gridPos] = cell;
                }
            }
        }

        public Vector3 GridToWorld(Vector2Int gridPos)
        {
            // Example: with CellSize 2 and Offset (1,0,0), cell (3,4) sits at (7,8,0).
            return new Vector3(gridPos.x * CellSize, gridPos.y * CellSize, 0f) + Offset;
        }

        /// <summary>
        /// The data of the existing cells around pos; pos itself only with addSelf.
        /// </summary>
        public List<LocationData> GetNeighbours(Vector2Int pos, bool addSelf = false)
        {
            var neighbours = new List<LocationData>();
            foreach (var offset in NeighbourOffsets)
            {
                if (offset == Vector2Int.zero && !addSelf)
                {
                    continue;
                }

                // Positions outside the grid have no cell and are left out, so a corner cell has
                // three neighbours.
                var location = GetLocation(pos + offset);
                if (location != null)
                {
                    neighbours.Add(location);
                }
            }

            return neighbours;
        }

        public List<Vector2Int> GetCells()
        {
            // Built from MapSize in x-major order, (0,0), (0,1) and so on, independently of the
            // dictionary.
            List<Vector2Int> cells = new List<Vector2Int>();

            for (int x = 0; x < MapSize.x; x++)
            for (int y = 0; y < MapSize.y; y++)
            {
                cells.Add(new Vector2Int(x, y));
            }

            return cells;
        }

        public LocationData GetLocation(Vector2Int pos)
        {
            // Returns null for a position with no cell rather than throwing.
            return cells.GetValueOrDefault(pos)?.Data;
        }

        public GridCell GetCell(Vector2Int pos)
        {
            return cells.GetValueOrDefault(pos);
        }

        public void SetTroops(Vector2Int pos, int troopCount)
        {
            // SetTroops and AddBarrier index the dictionary directly and throw for positions
            // outside the grid.
            cells[pos].Data.TroopsCount = troopCount;
        }

        public void AddBarrier(Vector2Int pos, BarrierType barrierType)
        {
            cells[pos].Data.Barrier = barrierType;
        }

        public void PlaceLocation(Vector2Int pos, LocationData data)
        {
            // The cell takes the given object as its data, so later changes made through either
            // reference are shared.
            cells[pos].Data = data;
            UpdateVisual(pos, cells[pos].Data);
        }

        private void UpdateVisual(Vector2Int pos, LocationData locationData)
        {
        }

        private bool LocationExists(Vector2Int pos)
        {
            return mapBound.Contains(pos) &&
                   GetLocation(pos) is not null;
        }

        public bool CanMoveTroops(Vector2Int from, Vector2Int to, int playerId)
        {
            // Only the endpoints are checked; the distance limit is enforced in
            // MoveManager.CanMove.
            return LocationExists(from) &&
                   LocationExists(to) &&
                   HasPath(to, playerId);
        }

        public bool HasPath(Vector2Int to, int playerId)
        {
            if (cells.TryGetValue(to, out GridCell cell))
            {
                // Only the target cell is checked: it must have no barrier and be unowned or held
                // by playerId. A missing cell gives false.
                return cell.Data.Barrier == BarrierType.None 
                       && (cell.Data.PlayerId == -1 || cell.Data.PlayerId == playerId);
            }

            return false;
        }
    }
}
