/*
 * Replaces the base table with a 20-segment graph whose rows list the segment numbers allowed to
 * follow each segment, with 5 and 12 as the fork segments; all streaming logic stays in
 * InfiniteTerrain.
 */
using UnityEngine;

public class InfiniteTerrain2 : InfiniteTerrain {
    
    protected override void fillSegments()
    {
        this._segments = new int[segCount][];
        // Row 0 holds only 0, so random growth from segment 0 keeps choosing 0.
        this._segments[0] = new int[] { 0 };
        this._segments[1] = new int[] { 8, 9, 10, 11, 12};
        this._segments[2] = new int[] { 15, 16, 17, 18, 19};
        this._segments[3] = new int[] { 0, 1, 2, 5 };
        this._segments[4] = new int[] { 0, 1, 2, 5 };
        this._segments[5] = new int[] { 6, 7 };
        this._segments[6] = new int[] { 0, 1, 2, 3, 4, 5 };
        this._segments[7] = new int[] { 8, 9, 10, 11, 12}; 
        this._segments[8] = new int[] { 8, 9, 10, 11, 12}; 
        this._segments[9] = new int[] { 0, 1, 2, 4, 5 };
        this._segments[10] = new int[] { 15, 16, 17, 18, 19}; 
        this._segments[11] = new int[] { 8, 9, 10, 12};
        this._segments[12] = new int[] { 13, 14};
        this._segments[13] = new int[] { 0, 1, 2, 3, 4, 5 };
        this._segments[14] = new int[] { 15, 16, 17, 18, 19}; 
        this._segments[15] = new int[] { 15, 16, 17, 18, 19}; 
        this._segments[16] = new int[] { 0, 1, 2, 4, 5 };
        this._segments[17] = new int[] { 8, 9, 10, 11, 12}; 
        this._segments[18] = new int[] { 15, 16, 17, 19}; 
        this._segments[19] = new int[] { 15, 16, 17, 18}; 

        // Row 5 holds 6 and 7 and row 12 holds 13 and 14, all non-fork, so each fork gets a plain
        // follower.
        this._forkSegments = new int[] { 5, 12 };
    }
}
