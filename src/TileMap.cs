/*
 * A grid of Tile objects instantiated from a prefab, centred on the world origin and addressed by
 * x and y. Every constructor stores itself in the static instance, which the nested iterator
 * reads, so iterators always walk the most recently constructed map. The iterator moves through x
 * first and then y. Any position off the grid becomes invalid, and all invalid iterators compare
 * equal, which is what end() relies on.
 */
using UnityEngine;

public class TileMap
{
    [ReadOnly]
    public static int MAX_MAP_SIZE = 9;
    public int height;
    public int width;

    public GameObject TilePrefab;

    private Tile[,] tiles;
    /// <summary>
    /// Iterators read this field, so a map has to be constructed before any iterator is used.
    /// </summary>
    private static TileMap instance = null;

    // class for iterating through the internal tiles dimensionally
    public class iterator {
        private int x;
        private int y;

        // default constructor sets values to -1
        public iterator() {
            this.x = -1;
            this.y = -1;
        }

        //standard constructor takes coordinate to start iterator at
        public iterator(int x, int y) {
            this.x = x;
            this.y = y;
        }

        //returns an invalid iterator if the passed in tile is null
        public iterator(Tile tile) {
            // A tile's coordinates equal its array indices, because InitializeTiles passes the
            // loop indices to InitTile.
            if(tile) {
                this.x = tile.coordinates.x;
                this.y = tile.coordinates.y;
            } else {
                this.x = -1;
                this.y = -1;
            }
        }

        //checks on boundaries to see if iterator is within the range of the class variable
        private bool IsValid() {
            return (0 <= this.x && this.x < TileMap.instance.width && 0 <= this.y && this.y < TileMap.instance.height);
        }

        public static iterator operator++(iterator it) {
            // The step works on a copy, so other references to the same iterator object keep their
            // position.
            it = new iterator(it.x, it.y);
            it.x++;
            if(it.x >= TileMap.instance.width) {
                it.x = 0;
                it.y++;
            }
            // Rebuilding the iterator from get() turns any off-grid position into (-1, -1). On a 3
            // by 3 map, stepping from (2, 2) wraps to (0, 3), get() returns null, and the result
            // is (-1, -1), which equals end().
            return new iterator(it.get());
        }

        public static iterator operator--(iterator it) {
            it = new iterator(it.x, it.y);
            it.x--;
            if(it.x < 0) {
                it.x = TileMap.instance.width - 1;
                it.y--;
            }
            return new iterator(it.get());
        }
        
        //returns a pointer to the tile associated with its coordinates
        public Tile get() {
            if(IsValid()) {
                return TileMap.instance.tiles[this.x, this.y];
            } else {
                return null;
            }
        }

        public static bool operator==(iterator it1, iterator it2) {
            return it1.Equals(it2);
        }

        public static bool operator!=(iterator it1, iterator it2) {
            return !it1.Equals(it2);
        }

        public override bool Equals(object obj) {
            if(obj == null || !(obj is iterator)) {
                return false;
            }
            iterator it = (iterator) obj;
            // Invalid iterators are equal regardless of their coordinates, so an iterator that has
            // stepped past the last tile matches end().
            bool isInvalidFlag1 = !this.IsValid();
            bool isInvalidFlag2 = !it.IsValid();
            //two invalid iterators are considered equal
            if(isInvalidFlag1 == true && isInvalidFlag2 == true) {
                return true;
            }
            return !isInvalidFlag1 && !isInvalidFlag2
                && (this.x == it.x && this.y == it.y);
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }

    public iterator begin()
    {
        return new iterator(0, 0);
    }

    /// <summary>
    /// (width, height - 1) lies off the grid, so end() is simply one more invalid iterator.
    /// </summary>
    public iterator end()
    {
        return new iterator(width, height - 1);
    }


    
    public TileMap(int size, GameObject prefab) {
        this.height = size;
        this.width = size;
        this.TilePrefab = prefab;
        this.tiles = new Tile[width, height];
        TileMap.instance = this;
        InitializeTiles();
    }

    public TileMap(int width, int height, GameObject prefab) {
        this.width = width;
        this.height = height;
        this.TilePrefab = prefab;
        this.tiles = new Tile[width, height];
        TileMap.instance = this;
        InitializeTiles();
    }

    public TileMap(Vector2Int dim, GameObject prefab)
    {
        this.width = dim.x;
        this.height = dim.y;
        this.TilePrefab = prefab;
        this.tiles = new Tile[width, height];
        TileMap.instance = this;
        InitializeTiles();
    }
    
    private void InitializeTiles()
    {
        bool isEvenX = (width % 2 == 0);
        bool isEvenY = (height % 2 == 0);
        for(int x = 0; x < width; ++x)
        {
            for(int y = 0; y < height; ++y)
            {
                // width / 2 uses integer division, and even sizes add 0.5, which centres the grid
                // on 0. Width 3 gives x = -1, 0, 1, and width 4 gives -1.5, -0.5, 0.5, 1.5. Grid y
                // is mapped to world z on the y = 0 plane.
                Vector2 worldCoord = new Vector2(x - (width / 2), y - (height / 2));
                if( isEvenX ) {
                    worldCoord.x += .5f;
                }
                if( isEvenY ) {
                    worldCoord.y += .5f;
                }
                
                Tile tile = GameObject.Instantiate(TilePrefab, new Vector3(worldCoord.x, 0, worldCoord.y),
                    Quaternion.identity).GetComponent<Tile>();
                tiles[x, y] = tile;
                tile.InitTile(x, y);
            }
        }

    }

    public Tile GetTile(int x, int y)
    {
        if( 0 <= x && x < width && 0 <= y && y < height ) {
            return tiles[x, y];
        }
        return null;
    }

    public Tile GetTile(Vector2 coordinate) {
        // The bounds are tested on the float values before truncating. So (2.7, 0) on a width 3
        // map reads tiles[2, 0], while -0.5 is rejected rather than truncated to 0.
        if( 0 <= coordinate.x && coordinate.x < width && 0 <= coordinate.y && coordinate.y < height ) {
            return tiles[(int)coordinate.x, (int)coordinate.y];
        }
        return null;
    }

    public Tile GetPivotTile( Tile tile ) {
        // A tile covered by a crop maps to that crop's pivot tile. An exhausted tile, a free tile
        // or null comes back unchanged.
        if( null != tile && !tile.GetExhausted() && !tile.IsAvailable() )
        {
            Vector2Int pivot = tile.GetPivot();
            return GetTile(pivot.x, pivot.y);
        }
        return tile;
    }
}
