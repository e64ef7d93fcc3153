/*
 * Stores fixed position pairs for numbered map items on four kinds of raid map, and looks up
 * either position by item key and map type. The class is a lazily created singleton: the first
 * read of Singleton fills four dictionaries, one per map kind. After that, the two public getters
 * pick a dictionary by RaidConstent.SelMapType and return one field of the stored PosData. Both
 * getters return Vector3.zero when the map type matches none of the four cases or the key is
 * absent, so a caller cannot tell a missing entry from a stored origin. The four static LastClick
 * fields start at -1; nothing in this class reads or writes them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Moudles.Map
{
    /// <summary>
    /// Each dictionary is keyed by item number. Normal, elite and famous-hero maps use keys 1 to
    /// 36, and famous-hero adds 101 to 112. The faction map uses keys 1 to 12. No key below 1 is
    /// ever stored.
    /// </summary>
    public class BuildlingItemPos
    {
        /// <summary>
        /// Holds two vectors for one item. In every entry stored here, ScreenPos has x 30 and z 0,
        /// and only y changes from entry to entry.
        /// </summary>
        class PosData
        {
            public Vector3 BuildingPos;
            public Vector3 ScreenPos;

            /// <summary>
            /// The screen vector comes first and the building vector second. Swapping them at a
            /// call site swaps what GetScreenPos and GetBuildingPos return for that key.
            /// </summary>
            public PosData(Vector3 screenPos,Vector3 buildingPos)
            {
                ScreenPos = screenPos;
                BuildingPos = buildingPos;
            }
        }
        /// <summary>
        /// Stays null until the first read of Singleton, which creates and fills it.
        /// </summary>
        private static BuildlingItemPos instance;
        /// <summary>
        /// Entries for map type NormalRaid, keys 1 to 36.
        /// </summary>
        Dictionary<int, PosData> mainMapItemPosList = new Dictionary<int, PosData>();
        /// <summary>
        /// Entries for map type MingJiangRaid. Keys 1 to 36 have the same screen values as the main
        /// map but their own building positions, mostly with a larger y. Keys 101 to 112 exist only
        /// here.
        /// </summary>
        Dictionary<int, PosData> famousHeroMapItemPosList = new Dictionary<int, PosData>();
        /// <summary>
        /// Entries for map type EliteRaid. These copy the main map exactly except for the building
        /// positions of keys 27, 28, 30 and 32.
        /// </summary>
        Dictionary<int, PosData> eliteMapPosList = new Dictionary<int, PosData>();
        /// <summary>
        /// Entries for map type FactionRaid, keys 1 to 12.
        /// </summary>
        Dictionary<int, PosData> factionItemPosList = new Dictionary<int, PosData>(); 
        /// <summary>
        /// Starts at -1, which is never a stored key. Passing it straight to either getter gives
        /// Vector3.zero rather than an exception.
        /// </summary>
        public static int LastClickMainMapItem = -1;
        public static int LastClickFamousHeroItem = -1;
        public static int LastClickEliteHeroItem = -1;
        public static int LastClickFactionMapItem = -1;
        /// <summary>
        /// The first read creates the instance and runs all four fill methods. Later reads return
        /// the same object without refilling. Each fill method writes only its own dictionary, so
        /// the order of the four calls does not change the result.
        /// </summary>
        public static BuildlingItemPos Singleton
        {
            get
            {
                // The null check means the fill methods run once per instance. Every fill method
                // except the faction one uses Add without clearing first, so a second run on the
                // same dictionaries would throw on the first duplicate key.
                if (instance == null)
                {
                    instance = new BuildlingItemPos();
                    instance.InitMainMapBuilding();
                    instance.InitFamousHeroMapBuilding();
                    instance.InitEliteBuilding();
                    instance.InitFactionBuildiing();
                }
                return instance;
            }
        }
     
        /// <summary>
        /// Fills keys 1 to 36 with one Add per key. The screen y values mostly rise with the key
        /// but not strictly: key 21 has 266 while key 20 has 271.
        /// </summary>
        void InitMainMapBuilding()
        {
            // In each pair the first vector is the screen value and the second is the building
            // position.
            mainMapItemPosList.Add(1, new PosData(new Vector3(30,112,0),new Vector3(51.9f,23.5f, -2.3f)));
            mainMapItemPosList.Add(2,new PosData(new Vector3(30,112,0), new Vector3(58.5f, 21f, -19.6f)));
            mainMapItemPosList.Add(3, new PosData(new Vector3(30, 112, 0), new Vector3(34.4f, 24f, -15.2f)));

            mainMapItemPosList.Add(4, new PosData(new Vector3(30, 122, 0), new Vector3(65f, 19f, -39.6f)));

            mainMapItemPosList.Add(5, new PosData(new Vector3(30, 130, 0), new Vector3(29.9f, 25.3f, -26.2f)));
            mainMapItemPosList.Add(6, new PosData(new Vector3(30, 139, 0), new Vector3(45f, 21.5f, -51.5f)));

            mainMapItemPosList.Add(7, new PosData(new Vector3(30,152,0), new Vector3(16.9f , 24.5f , -31.4f)));
            mainMapItemPosList.Add(8, new PosData(new Vector3(30,159,0), new Vector3(28.6f, 18f, -76.6f)));
            mainMapItemPosList.Add(9, new PosData(new Vector3(30,165,0), new Vector3(14.5f, 21.5f, -55.9f)));

            mainMapItemPosList.Add(10, new PosData(new Vector3(30,176,0), new Vector3(1.6f, 23.5f, -40.2f)));
            mainMapItemPosList.Add(11, new PosData(new Vector3(30,178,0), new Vector3(0.8f,20.5f,-64.3f)));

            mainMapItemPosList.Add(12, new PosData(new Vector3(30,194,0), new Vector3(-12.8f, 22f,-53.8f)));
            
            mainMapItemPosList.Add(13, new PosData(new Vector3(30,204,0), new Vector3(-35.3f, 19.7f , -75.8f)));
            mainMapItemPosList.Add(14, new PosData(new Vector3(30,212,0), new Vector3(-19.9f, 24f, -29.7f)));
            mainMapItemPosList.Add(15, new PosData(new Vector3(30,219,0), new Vector3(-39.8f, 22.3f , -49.5f)));

            mainMapItemPosList.Add(16, new PosData(new Vector3(30,235,0), new Vector3(-61.8f, 19.2f, -43.3f)));
            mainMapItemPosList.Add(17, new PosData(new Vector3(30,240,0), new Vector3(-39.3f, 24.1f, -22.3f)));
            mainMapItemPosList.Add(18, new PosData(new Vector3(30,248,0), new Vector3(-65.5f, 20f, -26.1f)));

            mainMapItemPosList.Add(19, new PosData(new Vector3(30,261,0), new Vector3(-34.8f, 24f, -5.9f)));
            mainMapItemPosList.Add(20, new PosData(new Vector3(30,271,0), new Vector3(-48f, 24.2f, 1.4f)));
            mainMapItemPosList.Add(21, new PosData(new Vector3(30,266,0), new Vector3(-75.9f, 17.3f, -4.7f)));

            mainMapItemPosList.Add(22, new PosData(new Vector3(30,285,0), new Vector3(-67.6f, 20f, 19f)));
            mainMapItemPosList.Add(23, new PosData(new Vector3(30,286,0), new Vector3(-36.4f, 24.7f, 15.5f)));
            mainMapItemPosList.Add(24, new PosData(new Vector3(30,300,0), new Vector3(-52f, 20.9f, 28.9f)));

            mainMapItemPosList.Add(25, new PosData(new Vector3(30,317,0), new Vector3(-30f, 23.2f, 30.8f)));
            mainMapItemPosList.Add(26, new PosData(new Vector3(30,319,0), new Vector3(-43.7f, 20f, 53.1f)));
            mainMapItemPosList.Add(27, new PosData(new Vector3(30,332,0), new Vector3(-29.5f, 19.1f, 57.7f)));

            mainMapItemPosList.Add(28, new PosData(new Vector3(30,338,0), new Vector3(-13.1f, 24.5f, 34.6f)));
            mainMapItemPosList.Add(29, new PosData(new Vector3(30,345,0), new Vector3(-12.3f, 24.2f, 49.1f)));
            
            mainMapItemPosList.Add(30, new PosData(new Vector3(30,364,0), new Vector3(2.8f, 23f, 43.6f)));
            mainMapItemPosList.Add(31, new PosData(new Vector3(30,365,0), new Vector3(7.1f, 19f, 72.3f)));
            mainMapItemPosList.Add(32, new PosData(new Vector3(30,378,0), new Vector3(19.1f, 21.2f, 56f)));

            mainMapItemPosList.Add(33, new PosData(new Vector3(30,387,0), new Vector3(17.5f, 24f, 33f)));
            mainMapItemPosList.Add(34, new PosData(new Vector3(30,392,0), new Vector3(39f, 19.6f, 63.8f)));
            // Keys 34, 35 and 36 share the screen value (30, 392, 0), so GetScreenPos returns the
            // same vector for all three.
            mainMapItemPosList.Add(35, new PosData(new Vector3(30,392,0), new Vector3(33f, 22f, 42.3f)));
            mainMapItemPosList.Add(36, new PosData(new Vector3(30,392,0), new Vector3(48.8f, 22.6f, 35f)));
        }

        /// <summary>
        /// Fills keys 1 to 36 with the same screen values as the main map. Building positions match
        /// the main map for every key except 27, 28, 30 and 32.
        /// </summary>
        void InitEliteBuilding()
        {
            eliteMapPosList.Add(1, new PosData(new Vector3(30, 112, 0), new Vector3(51.9f, 23.5f, -2.3f)));
            eliteMapPosList.Add(2, new PosData(new Vector3(30, 112, 0), new Vector3(58.5f, 21f, -19.6f)));
            eliteMapPosList.Add(3, new PosData(new Vector3(30, 112, 0), new Vector3(34.4f, 24f, -15.2f)));

            eliteMapPosList.Add(4, new PosData(new Vector3(30, 122, 0), new Vector3(65f, 19f, -39.6f)));

            eliteMapPosList.Add(5, new PosData(new Vector3(30, 130, 0), new Vector3(29.9f, 25.3f, -26.2f)));
            eliteMapPosList.Add(6, new PosData(new Vector3(30, 139, 0), new Vector3(45f, 21.5f, -51.5f)));

            eliteMapPosList.Add(7, new PosData(new Vector3(30,152,0), new Vector3(16.9f , 24.5f , -31.4f)));
            eliteMapPosList.Add(8, new PosData(new Vector3(30,159,0), new Vector3(28.6f, 18f, -76.6f)));
            eliteMapPosList.Add(9, new PosData(new Vector3(30,165,0), new Vector3(14.5f, 21.5f, -55.9f)));

            eliteMapPosList.Add(10, new PosData(new Vector3(30,176,0), new Vector3(1.6f, 23.5f, -40.2f)));
            eliteMapPosList.Add(11, new PosData(new Vector3(30,178,0), new Vector3(0.8f,20.5f,-64.3f)));

            eliteMapPosList.Add(12, new PosData(new Vector3(30,194,0), new Vector3(-12.8f, 22f,-53.8f)));
            
            eliteMapPosList.Add(13, new PosData(new Vector3(30,204,0), new Vector3(-35.3f, 19.7f , -75.8f)));
            eliteMapPosList.Add(14, new PosData(new Vector3(30,212,0), new Vector3(-19.9f, 24f, -29.7f)));
            eliteMapPosList.Add(15, new PosData(new Vector3(30,219,0), new Vector3(-39.8f, 22.3f , -49.5f)));

            eliteMapPosList.Add(16, new PosData(new Vector3(30,235,0), new Vector3(-61.8f, 19.2f, -43.3f)));
            eliteMapPosList.Add(17, new PosData(new Vector3(30,240,0), new Vector3(-39.3f, 24.1f, -22.3f)));
            eliteMapPosList.Add(18, new PosData(new Vector3(30,248,0), new Vector3(-65.5f, 20f, -26.1f)));

            eliteMapPosList.Add(19, new PosData(new Vector3(30,261,0), new Vector3(-34.8f, 24f, -5.9f)));
            eliteMapPosList.Add(20, new PosData(new Vector3(30,271,0), new Vector3(-48f, 24.2f, 1.4f)));
            eliteMapPosList.Add(21, new PosData(new Vector3(30,266,0), new Vector3(-75.9f, 17.3f, -4.7f)));

            eliteMapPosList.Add(22, new PosData(new Vector3(30,285,0), new Vector3(-67.6f, 20f, 19f)));
            eliteMapPosList.Add(23, new PosData(new Vector3(30,286,0), new Vector3(-36.4f, 24.7f, 15.5f)));
            eliteMapPosList.Add(24, new PosData(new Vector3(30,300,0), new Vector3(-52f, 20.9f, 28.9f)));

            eliteMapPosList.Add(25, new PosData(new Vector3(30,317,0), new Vector3(-30f, 23.2f, 30.8f)));
            eliteMapPosList.Add(26, new PosData(new Vector3(30,319,0), new Vector3(-43.7f, 20f, 53.1f)));
            // Differs from main-map key 27, whose building position is (-29.5, 19.1, 57.7).
            eliteMapPosList.Add(27, new PosData(new Vector3(30,332,0), new Vector3(-30.9f, 20f, 53.1f)));

            eliteMapPosList.Add(28, new PosData(new Vector3(30,338,0), new Vector3(-13.6f, 24.5f, 34.2f)));
            eliteMapPosList.Add(29, new PosData(new Vector3(30,345,0), new Vector3(-12.3f, 24.2f, 49.1f)));
            
            eliteMapPosList.Add(30, new PosData(new Vector3(30,364,0), new Vector3(1.9f, 23f, 42.6f)));
            eliteMapPosList.Add(31, new PosData(new Vector3(30,365,0), new Vector3(7.1f, 19f, 72.3f)));
            eliteMapPosList.Add(32, new PosData(new Vector3(30,378,0), new Vector3(19.1f, 20.8f, 56f)));

            eliteMapPosList.Add(33, new PosData(new Vector3(30,387,0), new Vector3(17.5f, 24f, 33f)));
            eliteMapPosList.Add(34, new PosData(new Vector3(30,392,0), new Vector3(39f, 19.6f, 63.8f)));
            eliteMapPosList.Add(35, new PosData(new Vector3(30,392,0), new Vector3(33f, 22f, 42.3f)));
            eliteMapPosList.Add(36, new PosData(new Vector3(30,392,0), new Vector3(48.8f, 22.6f, 35f)));
        }

        /// <summary>
        /// Fills keys 1 to 36 and then 101 to 112. For keys 1 to 36 the screen values equal the
        /// main map's, and most building positions repeat the main-map x and z with a raised y. Key
        /// 4 also shifts z, and keys 25 to 36 shift x and z as well.
        /// </summary>
        void InitFamousHeroMapBuilding()
        {
            famousHeroMapItemPosList.Add(1, new PosData(new Vector3(30,112,0),new Vector3(51.9f,28.5f, -2.3f)));
            famousHeroMapItemPosList.Add(2, new PosData(new Vector3(30,112,0), new Vector3(58.5f, 25.5f, -19.6f)));
            famousHeroMapItemPosList.Add(3, new PosData(new Vector3(30,112,0), new Vector3(34.4f, 29f, -15.2f)));

            famousHeroMapItemPosList.Add(4, new PosData(new Vector3(30,122,0), new Vector3(65f, 24f, -40.3f)));

            famousHeroMapItemPosList.Add(5, new PosData(new Vector3(30,130,0), new Vector3(29.9f ,30.3f, -26.2f)));
            famousHeroMapItemPosList.Add(6, new PosData(new Vector3(30,139,0), new Vector3(45f , 26.5f, -51.5f)));

            famousHeroMapItemPosList.Add(7, new PosData(new Vector3(30,152,0), new Vector3(16.9f , 29.5f , -31.4f)));
            famousHeroMapItemPosList.Add(8, new PosData(new Vector3(30,159,0), new Vector3(28.6f , 21.6f ,-76.6f)));
            famousHeroMapItemPosList.Add(9, new PosData(new Vector3(30,165,0), new Vector3(14.5f, 25.5f, -55.9f)));

            famousHeroMapItemPosList.Add(10, new PosData(new Vector3(30,176,0), new Vector3(1.6f, 28.5f, -40.2f)));
            famousHeroMapItemPosList.Add(11, new PosData(new Vector3(30,178,0), new Vector3(0.8f,25.5f,-64.3f)));

            famousHeroMapItemPosList.Add(12, new PosData(new Vector3(30,194,0), new Vector3(-12.8f, 27f,-53.8f)));
            
            famousHeroMapItemPosList.Add(13, new PosData(new Vector3(30,204,0), new Vector3(-35.3f, 22.6f , -75.8f)));
            famousHeroMapItemPosList.Add(14, new PosData(new Vector3(30,212,0), new Vector3(-19.9f, 29f, -29.7f)));
            famousHeroMapItemPosList.Add(15, new PosData(new Vector3(30,219,0), new Vector3(-39.8f, 26.5f , -49.5f)));

            famousHeroMapItemPosList.Add(16, new PosData(new Vector3(30,235,0), new Vector3(-61.8f, 23.8f , -43.3f)));
            famousHeroMapItemPosList.Add(17, new PosData(new Vector3(30,240,0), new Vector3(-39.3f, 29f , -22.3f)));
            famousHeroMapItemPosList.Add(18, new PosData(new Vector3(30,248,0), new Vector3(-65.5f, 25f, -26.1f)));

            famousHeroMapItemPosList.Add(19, new PosData(new Vector3(30,261,0), new Vector3(-34.8f, 29f, -5.9f)));
            famousHeroMapItemPosList.Add(20, new PosData(new Vector3(30,271,0), new Vector3(-48f, 29.2f, 1.4f)));
            famousHeroMapItemPosList.Add(21, new PosData(new Vector3(30,266,0), new Vector3(-75.9f, 22.3f , -4.7f)));

            famousHeroMapItemPosList.Add(22, new PosData(new Vector3(30,285,0), new Vector3(-67.6f, 24f, 19f)));
            famousHeroMapItemPosList.Add(23, new PosData(new Vector3(30,286,0), new Vector3(-36.4f, 29.5f, 15.5f)));
            // Unlike most of its neighbours, this building position has the same y as main-map key
            // 24 (20.9).
            famousHeroMapItemPosList.Add(24, new PosData(new Vector3(30,300,0), new Vector3(-52f, 20.9f, 28.9f)));

            famousHeroMapItemPosList.Add(25, new PosData(new Vector3(30,317,0), new Vector3(-32f, 26.7f , 32.7f)));
            famousHeroMapItemPosList.Add(26, new PosData(new Vector3(30,319,0), new Vector3(-47.7f, 22.9f , 58.2f)));
            famousHeroMapItemPosList.Add(27, new PosData(new Vector3(30,332,0), new Vector3(-31.7f, 24f, 61f)));

            famousHeroMapItemPosList.Add(28, new PosData(new Vector3(30,338,0), new Vector3(-14f, 28.8f, 35.7f)));
            famousHeroMapItemPosList.Add(29, new PosData(new Vector3(30,345,0), new Vector3(-13.1f, 28.5f, 51.6f)));
            
            famousHeroMapItemPosList.Add(30, new PosData(new Vector3(30,364,0), new Vector3(2.3f, 26.5f, 44.4f)));
            famousHeroMapItemPosList.Add(31, new PosData(new Vector3(30,365,0), new Vector3(7.8f, 23.4f, 75f)));
            famousHeroMapItemPosList.Add(32, new PosData(new Vector3(30,378,0), new Vector3(20.74f, 24.5f, 61.3f)));

            famousHeroMapItemPosList.Add(33, new PosData(new Vector3(30,387,0), new Vector3(18.8f, 27.4f, 35.8f)));
            famousHeroMapItemPosList.Add(34, new PosData(new Vector3(30,392,0), new Vector3(42.5f, 24f, 67.5f)));
            famousHeroMapItemPosList.Add(35, new PosData(new Vector3(30,392,0), new Vector3(34f, 26f, 43.5f)));
            famousHeroMapItemPosList.Add(36, new PosData(new Vector3(30,392,0), new Vector3(52.2f, 26.1f, 38.4f)));
            
            // Keys 101 to 112 live only in this dictionary. For example, GetBuildingPos(101,
            // NormalRaid) finds no entry and returns Vector3.zero, while the MingJiangRaid map
            // type returns (84.8, 25.5, -4.6).
            famousHeroMapItemPosList.Add(101, new PosData(new Vector3(30, 112, 0), new Vector3(84.8f, 25.5f,-4.6f)));
            famousHeroMapItemPosList.Add(102, new PosData(new Vector3(30, 132, 0), new Vector3(70.4f, 22.3f, -58f)));
            famousHeroMapItemPosList.Add(103, new PosData(new Vector3(30, 170, 0), new Vector3(16.2f, 19.3f, -92f)));
            famousHeroMapItemPosList.Add(104, new PosData(new Vector3(30, 184, 0), new Vector3(-8.3f, 21.3f, -89.2f)));
            famousHeroMapItemPosList.Add(105, new PosData(new Vector3(30, 226, 0), new Vector3(-66.2f, 19.5f, -62.9f)));
            famousHeroMapItemPosList.Add(106, new PosData(new Vector3(30, 255, 0), new Vector3(-86.9f, 19.8f, -21f)));
            famousHeroMapItemPosList.Add(107, new PosData(new Vector3(30, 276, 0), new Vector3(-90.8f, 19.6f, 9.6f)));
            famousHeroMapItemPosList.Add(108, new PosData(new Vector3(30, 286, 0), new Vector3(-73.7f, 19.4f, 56f)));
            famousHeroMapItemPosList.Add(109, new PosData(new Vector3(30, 339, 0), new Vector3(-35.5f, 20f, 91.2f)));
            famousHeroMapItemPosList.Add(110, new PosData(new Vector3(30, 357, 0), new Vector3(-4.5f, 18f, 99.2f)));
            famousHeroMapItemPosList.Add(111, new PosData(new Vector3(30, 376, 0), new Vector3(28f, 20.2f, 93.1f)));
            famousHeroMapItemPosList.Add(112, new PosData(new Vector3(30, 392, 0), new Vector3(65.8f, 19.6f, 70.6f)));

        }


        /// <summary>
        /// Unlike the other fill methods, this one clears its dictionary first. Calling it again
        /// therefore rebuilds the same 12 entries instead of throwing on a duplicate key.
        /// </summary>
        void InitFactionBuildiing()
        {
            factionItemPosList.Clear();
            // Keys 1 to 3 share screen y 110, and keys 9 to 12 all share screen y 163.
            factionItemPosList.Add(1, new PosData(new Vector3(30,110,0), new Vector3(43.8f,29f, 1.1f)));
            factionItemPosList.Add(2, new PosData(new Vector3(30,110,0), new Vector3(82.6f, 21f, -1.3f)));
            factionItemPosList.Add(3, new PosData(new Vector3(30,110,0), new Vector3(41.6f,28.5f, -10.2f)));
            factionItemPosList.Add(4, new PosData(new Vector3(30,115,0), new Vector3(64.9f, 23.5f, -30.9f)));

            factionItemPosList.Add(5, new PosData(new Vector3(30,126,0), new Vector3(37.0f, 26.0f, -28.2f)));
            factionItemPosList.Add(6, new PosData(new Vector3(30,129,0), new Vector3(55.5f,24.5f, -48.4f)));

            factionItemPosList.Add(7, new PosData(new Vector3(30,144,0), new Vector3(34.0f, 26.5f, -49.2f)));
            factionItemPosList.Add(8, new PosData(new Vector3(30,154,0), new Vector3(35.9f,23.4f, -75.8f)));
            factionItemPosList.Add(9, new PosData(new Vector3(30,163,0), new Vector3(16.0f,22.6f,-74.1f)));

            factionItemPosList.Add(10, new PosData(new Vector3(30,163,0), new Vector3(6.5f,26.6f,-47.7f)));
            factionItemPosList.Add(11, new PosData(new Vector3(30,163,0), new Vector3(-3.8f, 23.9f , -58.1f)));
            // The integer literal 20 converts implicitly to the float parameter of Vector3.
            factionItemPosList.Add(12, new PosData(new Vector3(30,163,0), new Vector3(-6.8f, 20, -87.6f)));
        }

        /// <summary>
        /// Returns the stored building vector for an item, or Vector3.zero if the map type or key
        /// has no entry. For example, key 4 returns (65, 19, -39.6) for NormalRaid, (65, 24, -40.3)
        /// for MingJiangRaid, and Vector3.zero for FactionRaid key 13.
        /// </summary>
        public Vector3 GetBuildingPos(int key, RaidConstent.SelMapType type)
        {
            Dictionary<int, PosData> dic = null;
            PosData pos = null;
            // Only these four enum cases pick a dictionary; any other value leaves dic null. The
            // switch has to match the one in GetScreenPos, or the two getters would disagree about
            // which map a type refers to.
            switch (type)
            {
                case RaidConstent.SelMapType.MingJiangRaid:
                    dic = famousHeroMapItemPosList;
                    break;
                case RaidConstent.SelMapType.NormalRaid:
                    dic = mainMapItemPosList;
                    break;
                case RaidConstent.SelMapType.EliteRaid:
                    dic = eliteMapPosList;
                    break;
                case RaidConstent.SelMapType.FactionRaid:
                    dic = factionItemPosList;
                    break;
            }
            // An unmatched map type ends here with zero, before any dictionary is touched.
            if (dic == null)
                return Vector3.zero;
            // If the key is absent, pos stays null from its initializer, and the next line turns
            // that into Vector3.zero. No KeyNotFoundException is thrown.
            if(dic.ContainsKey(key))
                dic.TryGetValue(key, out pos);
            // A zero result can only mean "not found", because none of the stored building
            // positions is zero.
            return pos == null ? Vector3.zero : pos.BuildingPos;
        }

        /// <summary>
        /// Uses the same dictionary choice and lookup as GetBuildingPos but returns the screen
        /// vector. For example, GetScreenPos(9, FactionRaid) gives (30, 163, 0), and
        /// GetScreenPos(-1, EliteRaid) gives Vector3.zero.
        /// </summary>
        public Vector3 GetScreenPos(int key, RaidConstent.SelMapType type)
        {
            Dictionary<int, PosData> dic = null;
            PosData pos = null;
            switch (type)
            {
                case RaidConstent.SelMapType.MingJiangRaid:
                    dic = famousHeroMapItemPosList;
                    break;
                case RaidConstent.SelMapType.NormalRaid:
                    dic = mainMapItemPosList;
                    break;
                case RaidConstent.SelMapType.EliteRaid:
                    dic = eliteMapPosList;
                    break;
                case RaidConstent.SelMapType.FactionRaid:
                    dic = factionItemPosList;
                    break;
            }
            // An unmatched map type returns zero here. Every stored screen vector has x 30, so a
            // zero result is never a real entry.
            if (dic == null)
                return Vector3.zero;
            // As in GetBuildingPos, an absent key leaves pos null, and the return below maps that
            // to Vector3.zero.
            if(dic.ContainsKey(key))
                dic.TryGetValue(key, out pos);
            return pos == null ? Vector3.zero : pos.ScreenPos;
        }
    }
}
