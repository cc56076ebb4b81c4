/*
 * Sizes the item grid on Awake from the inspector's rows, columns and spacing; capacity is rows
 * times columns, so 3 by 4 gives 12.
 */
using UnityEngine;

public class InventoryController : MonoBehaviour
{
	public UIItemStorage itemStorage;
	public int maxRows;
	public int maxColumns;
	public int itemSpacing;

	void Awake ()
	{
		SetItemMatrix (maxRows, maxColumns);
	}

	void SetItemMatrix (int rows, int columns)
	{
		itemStorage.maxRows = rows;
		itemStorage.maxColumns = columns;
		itemStorage.maxItemCount = rows * columns;
		itemStorage.spacing = itemSpacing;
	}
}
