/*
 * Builds and queries a battle board of up to ten cells from objects found in the current 3D scene.
 * Each cell holds eighteen grids split into two 3x3 halves, indices 0-8 and 9-17. Load first
 * shifts the scene groups by an offset, then rebuilds cellList. It fills in each grid's position,
 * facing toward its mirror in the other half, attack point, effects and bounds. The lookup methods
 * then index cellList and gridList, returning null when validation fails, and the Show methods
 * play or stop grid effects with delayed stops through DelayManager. The same file holds the cell
 * and grid types, a 2D box, and an Effect wrapper that loads a prefab asynchronously, measures its
 * particle length, moves it and destroys it on a timer.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Utils;
using Assets.Scripts.Core.World;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Battle
{
    public class Battlefield
    {
        /// <summary>
        /// GRID_SIZE.x sets how far the attack point sits from a grid, and all three components
        /// scale the boxes built in BattlefieldGrid.BuildBound.
        /// </summary>
        public static Vector3 GRID_SIZE = new Vector3(2f, 2f, 2f);
        public static  Vector3 GRID_NORMAL = new Vector3(0, 1, 0);
        /// <summary>
        /// The eighteen grids form two mirrored halves of nine; every index helper splits at
        /// GRID_COUNT_PER_CELL / 2 and reads each half as rows of GRID_COUNT_PER_LINE.
        /// </summary>
        public static int GRID_COUNT_PER_CELL = 18;
        public static int GRID_COUNT_PER_LINE = 3;
        /// <summary>
        /// Indices below this limit, the first two rows of the first half, are the placeable ones;
        /// the same limit applied to idx % 9 picks the first two rows of either half for in-battle
        /// effects.
        /// </summary>
        public static int GRID_COUNT_PER_SIDE = 6;
        /// <summary>
        /// Load probes scene groups numbered 0 through CELL_MAX_COUNT - 1.
        /// </summary>
        public static int CELL_MAX_COUNT = 10;

        /// <summary>
        /// One cell per scene group that was found, in group order; missing groups are skipped, so
        /// a position here no longer equals the group number once any lower group is absent.
        /// </summary>
        public List<BattlefieldCell> cellList { get; private set; }

        public Color rimColor;

        /// <summary>
        /// Seconds that ShowInBattle and ShowEnterBattle wait before stopping the effect they
        /// touched.
        /// </summary>
        public float inBattleFadeOutTime = 0.8f;

        public Battlefield()
        {
            cellList = new List<BattlefieldCell>(CELL_MAX_COUNT);
        }

        /// <summary>
        /// Group i takes the local positions of group i + offset, and groups with no source are
        /// parked far away; then every found group becomes a cell. Calling it again clears and
        /// rebuilds cellList from the scene.
        /// </summary>
        public void Load(int offset)
        {

            cellList.Clear();

            var subObjs = new GameObject[CELL_MAX_COUNT];
            for (var i = 0; i < CELL_MAX_COUNT; i++)
            {
                var name = "idx_group/idx_group_" + i;
                subObjs[i] = SceneManager.Instance.CurMain3DScene.FindSceneObj(name);
            }

            // The loop runs upward, so with a positive offset each source is still unmoved when it
            // is read: with offset 2, group 0 takes group 2's positions before group 2 takes group
            // 4's.
            for (var i = 0; i < CELL_MAX_COUNT; i++)
            {
                if (subObjs[i]==null)
                {
                    continue;
                }

                if (i+offset < CELL_MAX_COUNT && subObjs[i+offset] != null)
                {
                    // Children are matched by index, so child j of the source supplies the
                    // position of child j.
                    subObjs[i].transform.localPosition = subObjs[i + offset].transform.localPosition;
                    for (var j = 0; j < subObjs[i].transform.childCount; j++)
                    {
                        subObjs[i].transform.GetChild(j).localPosition = subObjs[i + offset].transform.GetChild(j).localPosition;
                    }
                }
                else
                {
                    // Groups with no source, such as groups 8 and 9 with offset 2, are moved far
                    // off rather than disabled, so they are still found below and still get a
                    // cell.
                    subObjs[i].transform.localPosition = new Vector3(1000,10000,1000);
                }
            }

            for (var i = 0; i < CELL_MAX_COUNT; i++)
            {
                var name = "idx_group/idx_group_" + i;
                // Groups are looked up again after the shift, so the world positions read below
                // already include it.
                var subObj = SceneManager.Instance.CurMain3DScene.FindSceneObj(name);

                if (null == subObj)
                {
                    continue;
                }

                var cell = new BattlefieldCell();
                cellList.Add(cell);

                // Holds the group's own transform and its active descendants; grids are matched by
                // exact name, not by child order.
                var transArr = subObj.GetComponentsInChildren<Transform>();

                // Grid j comes from the descendant named idx_normal_j, so gridList index j matches
                // the number in the name.
                for (var j = 0; j < GRID_COUNT_PER_CELL; j++)
                {
                    BattlefieldGrid grid = null;

                    var str = "idx_normal_" + j;
                    foreach (Transform trans in transArr)
                    {
                        if (trans.name == str)
                        {
                            grid = new BattlefieldGrid();
                            grid.idx = j;
                            // World position, later used for the mirror direction, the attack
                            // point and both bounds.
                            grid.pos = trans.position;
                            grid.normalObj = trans.gameObject;

                            grid.normalGrid = new BattlefieldGrid.GridEffect();
                            grid.normalGrid.grid = trans.gameObject;
                            grid.normalGrid.particle = trans.GetComponentsInChildren<ParticleSystem>();
                            grid.normalGrid.render = trans.GetComponentsInChildren<MeshRenderer>();
                            grid.normalGrid.anim = trans.GetComponentsInChildren<Animation>();
                            // Effects start stopped; ShowIdx and ShowEnterBattle play them later.
                            grid.normalGrid.Stop();

                            break;
                        }
                    }

                    // A missing grid is logged and still added as null so later indices keep their
                    // meaning; the second pass and CheckGridIdx skip such entries.
                    if (null == grid)
                    {
                        Debug.LogError("battlefield grid: " + i + "." + j + " is not found.");
                    }

                    // add the grid anyway, 
                    cell.gridList.Add(grid);
                }

                var total = cell.gridList.Count;
                for (var j = 0; j < total; j++)
                {
                    // Uses the cell's position in cellList, which is the cell just built; missing
                    // grids are skipped.
                    if (!CheckGridIdx(cellList.Count - 1, j))
                    {
                        continue;
                    }

                    var grid = cell.gridList[j];

                    // Only indices 0-5, the first two rows of the first half, are placeable; the
                    // second half never is.
                    if (j < GRID_COUNT_PER_SIDE)
                    {
                        grid.placeable = true;
                    }
                    else
                    {
                        grid.placeable = false;
                    }

                    // The mirror of j is j±9 and both positions feed dir and atkPos; they keep
                    // their defaults when the mirror is missing.
                    var gridMirror = GetMirroredGrid(cellList.Count - 1, j);
                    if (gridMirror != null)
                    {
                        // dir points across the board toward the mirrored grid and atkPos lies
                        // GRID_SIZE.x (2 units) along it: pos (0,0,0) with the mirror at (0,0,6)
                        // gives dir (0,0,1) and atkPos (0,0,2).
                        grid.dir = (gridMirror.pos - grid.pos).normalized;
                        grid.atkPos = grid.pos + grid.dir * GRID_SIZE.x;
                    }

                    // The in-battle object may be absent, in which case inBattleObj and
                    // inBattleGrid stay null.
                    var str = "idx_inbattle_" + j;
                    foreach (Transform trans in transArr)
                    {
                        if (trans.name == str)
                        {
                            grid.inBattleObj = trans.gameObject;

                            grid.inBattleGrid = new BattlefieldGrid.GridEffect();
                            grid.inBattleGrid.grid = trans.gameObject;
                            grid.inBattleGrid.particle = trans.GetComponentsInChildren<ParticleSystem>();
                            grid.inBattleGrid.render = trans.GetComponentsInChildren<MeshRenderer>();
                            grid.inBattleGrid.anim = trans.GetComponentsInChildren<Animation>();
                            grid.inBattleGrid.Stop();

                            // Only the first two rows of each half stay active: j = 4 or 13 is
                            // active, j = 7 or 16 is not.
                            if (j % ( GRID_COUNT_PER_CELL / 2 ) < GRID_COUNT_PER_SIDE)
                            {
                                grid.inBattleObj.SetActive(true);
                            }
                            else
                            {
                                grid.inBattleObj.SetActive(false);
                            }

                            break;
                        }
                    }

                    // Every grid built here is marked dummy, so until isDummy is cleared elsewhere
                    // its Intersect and Contain2D return false and BattlefieldCell.BuildBound
                    // leaves it out.
                    grid.isDummy = true;
                    grid.BuildBound();
                }

                // Runs after every grid has its box, since the cell box is built from them.
                cell.BuildBound();
            }
        }

        /// <summary>
        /// Only drops the cells; the scene groups keep the positions Load gave them.
        /// </summary>
        public void Unload()
        {
            cellList.Clear();
        }

        /// <summary>
        /// Returns the live list, so callers see null entries for grids missing at load.
        /// </summary>
        public List<BattlefieldGrid> GetCellGrid(int cellIdx)
        {
            if (!CheckCellIdx(cellIdx))
            {
                return null;
            }

            return cellList[cellIdx].gridList;
        }

        /// <summary>
        /// Maps any grid to the centre of its own half, whatever its row or column.
        /// </summary>
        public BattlefieldGrid GetCentralGrid(int cellIdx, int gridIdx)
        {
            if (!CheckGridIdx(cellIdx, gridIdx))
            {
                return null;
            }

            var cell = cellList[cellIdx];

            var halfGridCount = GRID_COUNT_PER_CELL / 2;
            if (gridIdx < halfGridCount)
            {
                // halfGridCount / 2 is 4 with halfGridCount 9, the middle of a 3x3 block.
                gridIdx = halfGridCount / 2;
            }
            else
            {
                // Second-half centre: 9 + 4 = 13.
                gridIdx = halfGridCount + halfGridCount / 2;
            }

            return cell.gridList[gridIdx];
        }

        /// <summary>
        /// Same column, middle row, same half: col is the index mod 3 within the half and the
        /// middle row is (3 - 1) / 2 = 1. Only the input index is validated, so a target grid
        /// missing at load comes back null.
        /// </summary>
        public BattlefieldGrid GetColCentralGrid(int cellIdx, int gridIdx)
        {
            if (!CheckGridIdx(cellIdx, gridIdx))
            {
                return null;
            }

            var cell = cellList[cellIdx];

            var halfGridCount = GRID_COUNT_PER_CELL / 2;
            if (gridIdx < halfGridCount)
            {
                var col = gridIdx % GRID_COUNT_PER_LINE;

                // gridIdx 7 gives col 1 and index 3 + 1 = 4.
                gridIdx = ((GRID_COUNT_PER_LINE - 1) / 2) * GRID_COUNT_PER_LINE + col;

                return cell.gridList[gridIdx];
            }
            else
            {
                var col = ( gridIdx - halfGridCount ) % GRID_COUNT_PER_LINE;

                gridIdx = ( ( GRID_COUNT_PER_LINE - 1 ) / 2 ) * GRID_COUNT_PER_LINE + col;

                // gridIdx 16 is local 7, col 1, local result 4, returned as 13.
                return cell.gridList[gridIdx + halfGridCount];
            }
        }

        /// <summary>
        /// First row of the same column and half: gridIdx 8 gives 2, and 17 (local 8) gives 11.
        /// </summary>
        public BattlefieldGrid GetColBeginGrid(int cellIdx, int gridIdx)
        {
            if (!CheckGridIdx(cellIdx, gridIdx))
            {
                return null;
            }

            var cell = cellList[cellIdx];

            var halfGridCount = GRID_COUNT_PER_CELL / 2;
            if (gridIdx < halfGridCount)
            {
                var col = gridIdx % GRID_COUNT_PER_LINE;

                gridIdx = col;

                return cell.gridList[gridIdx];
            }
            else
            {
                var col = ( gridIdx - halfGridCount ) % GRID_COUNT_PER_LINE;

                gridIdx = col;

                return cell.gridList[gridIdx + halfGridCount];
            }
        }

        /// <summary>
        /// Last row of the same column: row 2 starts at local 6, so gridIdx 1 gives 7 and 10 (local
        /// 1) gives 16.
        /// </summary>
        public BattlefieldGrid GetColEndGrid(int cellIdx, int gridIdx)
        {
            if (!CheckGridIdx(cellIdx, gridIdx))
            {
                return null;
            }

            var cell = cellList[cellIdx];

            var halfGridCount = GRID_COUNT_PER_CELL / 2;
            if (gridIdx < halfGridCount)
            {
                var col = gridIdx % GRID_COUNT_PER_LINE;

                gridIdx = ( GRID_COUNT_PER_LINE - 1 ) * GRID_COUNT_PER_LINE + col;

                return cell.gridList[gridIdx];
            }
            else
            {
                var col = ( gridIdx - halfGridCount ) % GRID_COUNT_PER_LINE;

                gridIdx = ( GRID_COUNT_PER_LINE - 1 ) * GRID_COUNT_PER_LINE + col;

                return cell.gridList[gridIdx + halfGridCount];
            }
        }

        /// <summary>
        /// Middle column of the same row and half: row is the local index / 3, so gridIdx 5 (row 1)
        /// gives 4 and 14 (local 5) gives 13.
        /// </summary>
        public BattlefieldGrid GetRowCentralGrid(int cellIdx, int gridIdx)
        {
            if (!CheckGridIdx(cellIdx, gridIdx))
            {
                return null;
            }

            var cell = cellList[cellIdx];

            var halfGridCount = GRID_COUNT_PER_CELL / 2;
            if (gridIdx < halfGridCount)
            {
                var row = gridIdx / GRID_COUNT_PER_LINE;

                gridIdx = row * GRID_COUNT_PER_LINE + ((GRID_COUNT_PER_LINE - 1) / 2);

                return cell.gridList[gridIdx];
            }
            else
            {
                var row = ( gridIdx - halfGridCount ) / GRID_COUNT_PER_LINE;

                gridIdx = row * GRID_COUNT_PER_LINE + ( ( GRID_COUNT_PER_LINE - 1 ) / 2 );

                return cell.gridList[gridIdx + halfGridCount];
            }
        }

        /// <summary>
        /// First column of the same row and half: gridIdx 5 gives 3 and 14 (local 5, row 1) gives
        /// 12.
        /// </summary>
        public BattlefieldGrid GetRowBeginGrid(int cellIdx, int gridIdx)
        {
            if (!CheckGridIdx(cellIdx, gridIdx))
            {
                return null;
            }

            var cell = cellList[cellIdx];

            var halfGridCount = GRID_COUNT_PER_CELL / 2;
            if (gridIdx < halfGridCount)
            {
                var row = gridIdx / GRID_COUNT_PER_LINE;

                gridIdx = row * GRID_COUNT_PER_LINE;

                return cell.gridList[gridIdx];
            }
            else
            {
                var row = ( gridIdx - halfGridCount ) / GRID_COUNT_PER_LINE;

                gridIdx = row * GRID_COUNT_PER_LINE;

                return cell.gridList[gridIdx + halfGridCount];
            }
        }

        /// <summary>
        /// Last column of the same row and half: gridIdx 3 gives 5 and 12 (local 3) gives 14.
        /// </summary>
        public BattlefieldGrid GetRowEndGrid(int cellIdx, int gridIdx)
        {
            if (!CheckGridIdx(cellIdx, gridIdx))
            {
                return null;
            }

            var cell = cellList[cellIdx];

            var halfGridCount = GRID_COUNT_PER_CELL / 2;
            if (gridIdx < halfGridCount)
            {
                var row = gridIdx / GRID_COUNT_PER_LINE;

                gridIdx = row * GRID_COUNT_PER_LINE + ( GRID_COUNT_PER_LINE - 1 );

                return cell.gridList[gridIdx];
            }
            else
            {
                var row = ( gridIdx - halfGridCount ) / GRID_COUNT_PER_LINE;

                gridIdx = row * GRID_COUNT_PER_LINE + ( GRID_COUNT_PER_LINE - 1 );

                return cell.gridList[gridIdx + halfGridCount];
            }
        }

        /// <summary>
        /// Same position in the other half, nine indices away: 2 gives 11 and 15 gives 6. Load uses
        /// it to set dir and atkPos.
        /// </summary>
        public BattlefieldGrid GetMirroredGrid(int cellIdx, int gridIdx)
        {
            if (!CheckGridIdx(cellIdx, gridIdx))
            {
                return null;
            }

            var cell = cellList[cellIdx];

            // want mirrored grid
            var halfGridCount = GRID_COUNT_PER_CELL / 2;
            if (gridIdx < halfGridCount)
            {
                gridIdx += halfGridCount;
            }
            else
            {
                gridIdx -= halfGridCount;
            }

            return cell.gridList[gridIdx];
        }

        /// <summary>
        /// Moves step cells along cellList and keeps the grid index, so cell 3 with step -1 gives
        /// the same grid in cell 2. Unlike the other lookups it logs nothing on a bad index and may
        /// return a null entry.
        /// </summary>
        public BattlefieldGrid GetNextBattleGrid(int cellIdx, int gridIdx, int step)
        {
            cellIdx += step;

            // check out of range or not
            if (cellIdx < 0 || cellIdx >= cellList.Count || cellList[cellIdx] == null)
            {
                return null;
            }

            var cell = cellList[cellIdx];
            if (gridIdx < 0 || gridIdx >= cell.gridList.Count)
            {
                return null;
            }

            return cell.gridList[gridIdx];
        }

        /// <summary>
        /// Returns the grid whose 3D box the ray hits nearest; the result is null and dist stays
        /// float.MaxValue when nothing is hit or the cell index is bad.
        /// </summary>
        public BattlefieldGrid GetGridByRayIntersect(int cellIdx, Ray ray, out float dist)
        {
            dist = float.MaxValue;

            if (!CheckCellIdx(cellIdx))
            {
                return null;
            }

            var cell = cellList[cellIdx];

            BattlefieldGrid found = null;
            foreach (var grid in cell.gridList)
            {
                float tmpDist;
                if (grid.Intersect(ray, out tmpDist))
                {
                    if (tmpDist < dist)
                    {
                        dist = tmpDist;
                        found = grid;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Returns the first grid in list order whose XZ footprint holds point, with point.y
        /// compared against world z. Footprints are full 2x2 squares with inclusive edges, so on a
        /// shared edge the lower index wins.
        /// </summary>
        public BattlefieldGrid GetGridByContain2D(int cellIdx, Vector2 point)
        {
            if (!CheckCellIdx(cellIdx))
            {
                return null;
            }

            var cell = cellList[cellIdx];

            foreach (var grid in cell.gridList)
            {
                if (grid.Contain2D(point))
                {
                    return grid;
                }
            }

            return null;
        }

        /// <summary>
        /// Nearest cell across all cells whose box the ray hits; dist stays float.MaxValue when
        /// none is hit.
        /// </summary>
        public BattlefieldCell GetCellByRayIntersect(Ray ray, out float dist)
        {
            BattlefieldCell found = null;
            dist = float.MaxValue;

            foreach (var cell in cellList)
            {
                float tmpDist;
                if (cell.Intersect(ray, out tmpDist))
                {
                    if (tmpDist < dist)
                    {
                        dist = tmpDist;
                        found = cell;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Plays or stops the normal effect of grids 0-5 in every cell, skipping grids whose normal
        /// object was not found.
        /// </summary>
        public void ShowIdx(bool show)
        {
            foreach (var cell in cellList)
            {
                for (var j = 0; j < cell.gridList.Count; j++)
                {
                    if (j < GRID_COUNT_PER_SIDE && cell.gridList[j].normalObj != null)
                    {
                        if (show)
                        {
                            cell.gridList[j].normalGrid.Play();
                        }
                        else
                        {
                            cell.gridList[j].normalGrid.Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as the overload above but for one cell; a bad cellIdx is logged and ignored.
        /// </summary>
        public void ShowIdx(int cellIdx, bool show)
        {
            if (!CheckCellIdx(cellIdx))
            {
                return;
            }

            var cell = cellList[cellIdx];

            for (var j = 0; j < cell.gridList.Count; j++)
            {
                if (j < GRID_COUNT_PER_SIDE && cell.gridList[j].normalObj != null)
                {
                    if (show)
                    {
                        cell.gridList[j].normalGrid.Play();
                    }
                    else
                    {
                        cell.gridList[j].normalGrid.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Plays or stops the in-battle effect of a grid in the first two rows of either half. It
        /// then always schedules a stop after inBattleFadeOutTime, so even show = true lasts only
        /// about 0.8 s. The timer is created even when the indices are bad.
        /// </summary>
        public void ShowInBattle(int cellIdx, int gridIdx, bool show)
        {
            if (CheckGridIdx(cellIdx, gridIdx))
            {
                var cell = cellList[cellIdx];
                if (gridIdx % ( GRID_COUNT_PER_CELL / 2 ) < GRID_COUNT_PER_SIDE && cell.gridList[gridIdx].inBattleObj != null)
                {
                    if (show)
                    {
                        cell.gridList[gridIdx].inBattleGrid.Play();
                    }
                    else
                    {
                        cell.gridList[gridIdx].inBattleGrid.Stop();
                    }
                }
            }

            // delay to stop
            var timer = DelayManager.Instance.Create(() =>
            {
                // Indices are checked again when the timer fires, because cellList may have been
                // cleared or rebuilt during the delay.
                if (CheckGridIdx(cellIdx, gridIdx))
                {
                    var cell = cellList[cellIdx];
                    if (gridIdx % ( GRID_COUNT_PER_CELL / 2 ) < GRID_COUNT_PER_SIDE && cell.gridList[gridIdx].inBattleObj != null)
                    {
                        cell.gridList[gridIdx].inBattleGrid.Stop();
                    }
                }
            }, true);
            timer.Start(inBattleFadeOutTime);
        }

        /// <summary>
        /// Same flow as ShowInBattle for the normal effect. ShowIdx plays only grids 0-5, while
        /// this accepts the first two rows of either half.
        /// </summary>
        public void ShowEnterBattle(int cellIdx, int gridIdx, bool show)
        {
            if (CheckGridIdx(cellIdx, gridIdx))
            {
                var cell = cellList[cellIdx];
                if (gridIdx % ( GRID_COUNT_PER_CELL / 2 ) < GRID_COUNT_PER_SIDE && cell.gridList[gridIdx].normalObj != null)
                {
                    if (show)
                    {
                        cell.gridList[gridIdx].normalGrid.Play();
                    }
                    else
                    {
                        cell.gridList[gridIdx].normalGrid.Stop();
                    }
                }
            }

            // delay to stop
            var timer = DelayManager.Instance.Create(() =>
            {
                if (CheckGridIdx(cellIdx, gridIdx))
                {
                    var cell = cellList[cellIdx];
                    if (gridIdx % ( GRID_COUNT_PER_CELL / 2 ) < GRID_COUNT_PER_SIDE && cell.gridList[gridIdx].normalObj != null)
                    {
                        cell.gridList[gridIdx].normalGrid.Stop();
                    }
                }
            }, true);
            timer.Start(inBattleFadeOutTime);
        }

        /// <summary>
        /// A bad cell index is logged as a plain message, while a bad grid index is logged as an
        /// error.
        /// </summary>
        private bool CheckCellIdx(int cellIdx)
        {
            if (cellIdx < 0 || cellIdx >= cellList.Count || cellList[cellIdx] == null)
            {
                Debug.Log("invalid battlefield cell idx: " + cellIdx);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the cell first, then rejects an out-of-range index or a null entry left by a grid
        /// missing at load.
        /// </summary>
        private bool CheckGridIdx(int cellIdx, int gridIdx)
        {
            if (!CheckCellIdx(cellIdx))
            {
                return false;
            }

            var cell = cellList[cellIdx];
            if (gridIdx < 0 || gridIdx >= cell.gridList.Count || cell.gridList[gridIdx] == null)
            {
                Debug.LogError("invalid battlefield grid idx: " + cellIdx + "." + gridIdx);
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Groups the grids of one scene group; its box is what GetCellByRayIntersect tests.
    /// </summary>
    public class BattlefieldCell
    {
        public List<BattlefieldGrid> gridList { get; private set; }

        public Bounds bound3D { get; private set; }

        public BattlefieldCell()
        {
            gridList = new List<BattlefieldGrid>(Battlefield.GRID_COUNT_PER_CELL);            
        }

        /// <summary>
        /// Unions the 3D boxes of grids that are neither null nor dummy and are placeable. A zero
        /// size marks the box as still empty, so the first such grid copies its box and later ones
        /// are encapsulated.
        /// </summary>
        public void BuildBound()
        {
            foreach (var grid in gridList)
            {
                if (grid != null && !grid.isDummy && grid.placeable)
                {
                    if (bound3D.size == Vector3.zero)
                    {
                        bound3D = new Bounds(grid.bound3D.center, grid.bound3D.size);
                    }
                    else
                    {
                        // Bounds is a struct, so it is copied, grown and assigned back; calling
                        // Encapsulate on the property would change only a temporary copy.
                        var box = bound3D;
                        box.Encapsulate(grid.bound3D);
                        bound3D = box;
                    }
                }
            }
        }

        public bool Intersect(Ray ray, out float dist)
        {
            return bound3D.IntersectRay(ray, out dist);
        }
    }

    public class BattlefieldGrid
    {
        public int idx { get; set; }

        // This grid is able to be placed a character
        public bool placeable { get; set; }

        public GameObject normalObj { get; set; }
        public GameObject highLightObj { get; set; }
        public GameObject inBattleObj { get; set; }

        public GridEffect normalGrid;
        public GridEffect inBattleGrid;

        /// <summary>
        /// World position taken from the idx_normal_ object in Load.
        /// </summary>
        public Vector3 pos { get; set; }

        /// <summary>
        /// Unit vector toward the mirrored grid in the other half.
        /// </summary>
        public Vector3 dir { get; set; }

        /// <summary>
        /// Point GRID_SIZE.x along dir from pos.
        /// </summary>
        public Vector3 atkPos { get; set; }

        /// <summary>
        /// While true, Intersect and Contain2D return false and the cell box ignores this grid.
        /// </summary>
        public bool isDummy { get; set; }

        public Bounds bound3D { get; private set; }

        public Bounds2 bound2D { get; private set; }

        public BattlefieldGrid()
        {
            idx = 0;
            placeable = false;
            normalObj = null;
            highLightObj = null;
            inBattleObj = null;
            normalGrid = null;
            inBattleGrid = null;
            pos = Vector3.zero;
            dir = Vector3.right;
            atkPos = Vector3.right;
            isDummy = true;
        }

        /// <summary>
        /// With GRID_SIZE (2,2,2) the 3D box is 1 x 1.2 x 0.8, its centre raised 0.6 so it rests on
        /// pos. The 2D footprint is the full 2 x 2 square on the XZ plane. Both depend on pos, so
        /// rebuild them after it changes.
        /// </summary>
        public void BuildBound()
        {
            var size = new Vector3(Battlefield.GRID_SIZE.x * 0.5f, Battlefield.GRID_SIZE.y * 0.6f, Battlefield.GRID_SIZE.z * 0.4f);
            bound3D = new Bounds(new Vector3(pos.x, pos.y + size.y * 0.5f, pos.z), size);
            bound2D = new Bounds2(new Vector2(pos.x, pos.z), new Vector2(Battlefield.GRID_SIZE.x, Battlefield.GRID_SIZE.z));
        }

        public bool Intersect(Ray ray, out float dist)
        {
            if (isDummy)
            {
                dist = 0;
                return false;
            }

            return bound3D.IntersectRay(ray, out dist);
        }

        public bool Contain2D(Vector2 point)
        {
            if (isDummy)
            {
                return false;
            }

            return bound2D.Contains(point);
        }

        /// <summary>
        /// Wraps one effect object with the particle systems, mesh renderers and animations found
        /// under it when it was set up.
        /// </summary>
        public class GridEffect
        {
            public GameObject grid;
            public ParticleSystem[] particle;
            public MeshRenderer[] render;
            public Animation[] anim;

            /// <summary>
            /// The object is activated before anything plays; Load may have deactivated in-battle
            /// objects.
            /// </summary>
            public void Play()
            {
                grid.SetActive(true);

                if (particle != null)
                {
                    foreach (var p in particle)
                    {
                        p.Play();
                    }
                }

                if (render != null)
                {
                    foreach (var r in render)
                    {
                        r.enabled = true;
                    }
                }

                if (anim != null)
                {
                    foreach (var a in anim)
                    {
                        a.Play();
                    }
                }
            }

            /// <summary>
            /// Leaves the object active and only stops particles and animations and hides mesh
            /// renderers; Play turns them back on.
            /// </summary>
            public void Stop()
            {
                if (particle != null)
                {
                    foreach (var p in particle)
                    {
                        p.Stop();
                    }
                }

                if (render != null)
                {
                    foreach (var r in render)
                    {
                        r.enabled = false;
                    }
                }

                if (anim != null)
                {
                    foreach (var a in anim)
                    {
                        a.Stop();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Axis-aligned 2D box whose extends (half size), min and max are fixed in the constructor;
    /// changing the public fields later does not update them.
    /// </summary>
    public struct Bounds2
    {
        public Vector2 center;
        public Vector2 size;
        public Vector2 extends;
        public Vector2 max;
        public Vector2 min;

        public Bounds2(Vector2 _center, Vector2 _size)
        {
            center = _center;
            size = _size;

            extends = size * 0.5f;

            max = new Vector2(center.x + extends.x, center.y + extends.y);
            min = new Vector2(center.x - extends.x, center.y - extends.y);
        }

        /// <summary>
        /// Inclusive on every edge: centre (0,0) and size (2,2) give min (-1,-1) and max (1,1), so
        /// (1, 0.5) is contained.
        /// </summary>
        public bool Contains(Vector2 pt)
        {
            return (min.x <= pt.x && max.x >= pt.x && min.y <= pt.y && max.y >= pt.y);
        }
    }

    /// <summary>
    /// Wraps one instantiated effect prefab: Init or Load creates it asynchronously, StartMove plus
    /// a per-frame Update moves it, and Destroy or a delayed destroy removes it.
    /// </summary>
    public class Effect
    {
        public GameObject obj { get; private set; }

        public string name { get; private set; }

        public float duration { get; private set; }

        private BattleAction.MoveUtils move = new BattleAction.MoveUtils(true);

        public Effect()
        {

        }

        public void Init(string name, System.Action<GameObject> callBack, bool isSetDefaultParent = true)
        {
            this.name = name;
            Load(callBack, isSetDefaultParent);
        }

        /// <summary>
        /// Reads duration at the moment of the call; it is still 0 before the prefab loads and -1
        /// when a looping particle system was found.
        /// </summary>
        public void SelfDestroy()
        {
            BattleAction.BattleUtils.CreateDelayTimer(duration, Destroy);
        }

        /// <summary>
        /// Same as SelfDestroy but with a delay given by the caller instead of duration.
        /// </summary>
        public void CustomDestroy(float totalTime)
        {
            BattleAction.BattleUtils.CreateDelayTimer(totalTime, Destroy);
        }

        // 加载创建模型
        public void Load(System.Action<GameObject> callBack, bool isSetParent)
        {
            // Returns at once while an instance exists; Destroy nulls obj so a later Load can
            // create a new one. The callback runs only when the prefab loads, so it never fires
            // for a missing prefab.
            if (obj != null)
            {
                return;
            }

            Assets.Scripts.Core.Load.AssetsManager.Instance.LoadEffectPrefab(name, (obj) =>
            {
                if (obj != null)
                {
                    this.obj = GameObject.Instantiate(obj);
                    // Measured on the new instance before it is reparented.
                    duration = ParticleSystemLength(this.obj.transform);
                    if (isSetParent)
                    {
                        this.obj.transform.parent = SceneManager.Instance.CurMain3DScene.EffectRoot.transform;
                        // Only the root object's layer is set; children keep their layers from the
                        // prefab.
                        this.obj.layer = SceneManager.Instance.CurMain3DScene.EffectRoot.layer;
                    }

                    if (callBack != null)
                    {
                        callBack(this.obj);
                    }
                }
            });
        }

        /// <summary>
        /// Returns the longest per-system time, or -1 as soon as an emitting system loops. For
        /// example, startDelay 0.2, duration 1, startLifetime 1.5 and a positive rate give 0.2 +
        /// max(1, 1.5) = 1.7. Systems on inactive objects are not returned by this call.
        /// </summary>
        private float ParticleSystemLength(Transform transform)
        {
            ParticleSystem[] arr = transform.GetComponentsInChildren<ParticleSystem>();

            float sum = 0;

            foreach (var item in arr)
            {
                // Systems with emission disabled add no time.
                if (!item.enableEmission)
                {
                    continue;
                }

                // 如果有特效实例中有持续发射的粒子系统,则特效实例可以持续播放或一直播放,不会自动消失
                if (item.loop)
                {
                    return -1;
                }

                float t = 0;

                //链接粒子也只考虑源粒子 当粒子发射速度为0且非循环粒子,意味着源粒子只发射一次粒子时
                if (item.emissionRate <= 0)
                {
                    t = item.startDelay + item.startLifetime;
                }
                else
                {
                    t = item.startDelay + Mathf.Max(item.duration, item.startLifetime);
                }

                if (t > sum)
                    sum = t;
            }

            return sum;
        }

        // 设置着色器队列
        public void SetShaderRenderQueue(int index)
        {
            // Does nothing before the prefab has loaded.
            if (obj == null)
            {
                return;
            }

            // Particle renderers are gathered including inactive objects, then all active
            // renderers. Both passes write sharedMaterial, so every object that uses those
            // materials gets the new queue.
            ParticleSystem[] currentArray = obj.GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem item in currentArray)
            {
                if (item.GetComponent<Renderer>().sharedMaterial != null)
                {
                    item.GetComponent<Renderer>().sharedMaterial.renderQueue = index;
                }
            }

            Transform _transform = obj.transform;
            Renderer[] arr = _transform.GetComponentsInChildren<Renderer>();
            foreach (var item in arr)
            {
                if (item.sharedMaterial != null && item.sharedMaterial.shader != null)
                {
                    item.sharedMaterial.renderQueue = index;
                }
            }
        }

        /// <summary>
        /// this just for projectile now
        /// </summary>
        public void Update()
        {
            // The owner must call this each frame for StartMove to advance.
            move.Update();
        }

        // 开始移动
        public void StartMove(Vector3 srcPos, Vector3 dstPos, float time, System.Action beginCallBack, System.Action<Vector3, Quaternion>  updateCallBack, System.Action completeCallback)
        {
            // Without an instance the move completes at once: completeCallback runs and
            // beginCallBack does not.
            if (obj == null)
            {
                completeCallback();
                return;
            }

            if (beginCallBack != null)
            {
                beginCallBack();
            }

            move.trans = obj.transform;
            move.srcPos = srcPos;
            move.dstPos = dstPos;
            // A time that SysUtils.IsEqual judges equal to zero becomes 0.3 s.
            time = SysUtils.IsEqual(time, 0) ? 0.3f : time;
            move.Start(time);
            // Callbacks are attached after Start with +=; StopMove clears them by assigning null.
            move.CompleteCallback += completeCallback;
            move.UpdateCallBack += updateCallBack;
        }

        // 结束移动
        public void StopMove()
        {
            move.Stop();
            move.CompleteCallback = null;
            move.UpdateCallBack = null;
        }

        // 销毁特效
        public void Destroy()
        {
            // The move is stopped and its callbacks dropped before the instance is destroyed.
            StopMove();

            if (obj != null)
            {
                GameObjectHelper.DestroyObject(obj);
                obj = null;
            }
        }
    }
}
