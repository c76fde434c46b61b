/*
 * Anything that sits on a grid tile and reports that tile's integer position.
 */
using UnityEngine;

public interface ITileObject
{
    Vector2Int Position { get; }
}
