/*
 * Edits tilemap cells at world points: SetTile puts the palette entry at the given index into the
 * cell containing the point, and DeleteTile empties that cell.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class ProceduralTiles : MonoBehaviour
{
    [SerializeField] private Tilemap tilemap;
    /// <summary>
    /// The palette; PlayerScript.tile indexes it.
    /// </summary>
    [SerializeField] private TileBase[] tiles;

    public void DeleteTile(Vector2 position)
    {
        tilemap.SetTile(tilemap.WorldToCell(position), null);
    }

    public void SetTile(int tile, Vector2 position)
    {
        tilemap.SetTile(tilemap.WorldToCell(position), tiles[tile]);
    }
}
