/*
 * Scales screenshot dimensions by serializable width and height factors, truncating toward zero,
 * e.g. 1366 at 0.7 gives 956; SqliteRowCount only carries a settable row count.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenshotSizeFactor
{
	public float widthFactor;
	public float heightFactor;
    
    public ScreenshotSizeFactor(float widthFactor, float heightFactor)
    {
        this.widthFactor = widthFactor;
        this.heightFactor = heightFactor;
    }

	public int MulToWidthFactor(float width){
		return (int)((width)*widthFactor);
	}

	public int MulToHeightFactor(float height){
		return (int)((height)*heightFactor);
	}
}


public class SqliteRowCount{
    public int Count{
		get;
        set;
    }

    public SqliteRowCount()
    {
    }
}
