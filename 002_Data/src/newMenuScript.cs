/*
 * Base class for menu panels that moves a pad-style selection around named buttons. Named link
 * nodes form a graph of up, down, left and right neighbours. The graph is built by hand with
 * LinkHorizontalSelect and LinkVerticalSelect, or from child GridLayoutGroups by
 * LinkGridLayoutNodes. Swipes search that graph breadth-first for the nearest active GameObject,
 * select it through the EventSystem and fire virtual hooks for subclasses. Input is accepted only
 * after Init, with SelectEnabled true and this panel on top of the modal queue. OnGUI applies the
 * start state once per Init and keeps the EventSystem focused on the current state's object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class newMenuScript : MonoBehaviour 
{
	public bool IsMenuExitApp;

    /// <summary>
    /// Sentinel meaning no selection; strings compare by value, so an object actually named this
    /// would also count as no selection.
    /// </summary>
    public static string UnselectedStartState = "__unselected_start_state__";

	public bool IsMenuResponding
	{
		get
		{
			return mIsMenuResponding;
		}
	}

	public bool IsBackUIEnabled
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Unscaled time of the last Init, -1 until Init has run.
	/// </summary>
	protected float mRealInitTime = -1;
	/// <summary>
	/// False until OnGUI has applied the start state after the latest Init or SetSelectStartState.
	/// </summary>
	protected bool mHasAutoSelected = false;
	/// <summary>
	/// Set by Init and cleared by Finish; ShouldSelectRespond rejects all input while it is false.
	/// </summary>
	protected bool mIsMenuResponding = false;

	private string mStartState = UnselectedStartState;
	private string mCurrentState = UnselectedStartState;
	/// <summary>
	/// Navigation graph keyed by GameObject name; getLinkNode creates an entry on first lookup, so
	/// merely asking for a name adds a node.
	/// </summary>
	private Dictionary<string, LinkNode> mLinkNodes = new Dictionary<string, LinkNode>();
	/// <summary>
	/// Cell map from the last LinkGridLayoutNodes run, with x as the global row and y as the
	/// column; null until that first run.
	/// </summary>
	private Dictionary<Vector2, string> mGridLinkNodes;
	/// <summary>
	/// The same cells in visiting order, row by row within each grid in child order;
	/// CalculateGridIndex and FindPreviousByIndex read it.
	/// </summary>
	private List<KeyValuePair<Vector2, string>> mGridLinkOrder;
	
	/// <summary>
	/// One selectable, named like its GameObject, with a neighbour list per direction that may hold
	/// several candidates, tried in order by FindNextLinkNode. autoPress makes SelectState invoke
	/// the button's onClick as soon as the node is selected.
	/// </summary>
	private class LinkNode
    {
        public string Name = string.Empty;
        public bool autoPress = false;

        public List<LinkNode> TopNodes = new List<LinkNode>();
        public List<LinkNode> BotNodes = new List<LinkNode>();
        public List<LinkNode> LeftNodes = new List<LinkNode>();
        public List<LinkNode> RightNodes = new List<LinkNode>();

        public LinkNode(string name)
        {
            this.Name = name;
        }
    }

    /// <summary>
    /// Activates the panel and re-arms both input handling and the one-time start selection in
    /// OnGUI.
    /// </summary>
    public virtual void Init()
    {
		gameObject.SetActive( true );
		mIsMenuResponding = true;
		mHasAutoSelected = false;
		mRealInitTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Hides through ModalView when one is attached, otherwise deactivates the object. Both states
    /// go back to the sentinel, so the next Init shows no selection until SetSelectStartState is
    /// called again.
    /// </summary>
    public virtual void Finish()
    {
		ModalView mv = GetComponent<ModalView>();
		if (mv != null) {
			mv.Hide();
		} else {
			gameObject.SetActive( false );
		}
		mStartState = UnselectedStartState;
		mCurrentState = UnselectedStartState;
		mIsMenuResponding = false;
    }
    
    /// <summary>
    /// Empty hooks for subclasses to subscribe to and unsubscribe from their events.
    /// </summary>
    public virtual void RegisterEvents()
    {

    }
    
    public virtual void UnregisterEvents()
    {
		
    }

    /// <summary>
    /// The first accepted pass after Init or SetSelectStartState selects the start state. Every
    /// pass then reselects the current state's object whenever something else has taken EventSystem
    /// focus, which keeps focus pinned to CurrentSelectState.
    /// </summary>
    public void OnGUI()
    {
		if (!ShouldSelectRespond())
			return;
		
		if( !mHasAutoSelected )
		{
			if( mStartState != UnselectedStartState )
			{
				// Clearing first makes the following select a real change, because the EventSystem
				// ignores reselecting the object it already holds.
				EventSystem.current.SetSelectedGameObject(null,new BaseEventData(EventSystem.current));
				SelectState(mStartState);
			}
			// Set even when no start state exists, so the start selection is tried only once per
			// arming.
			mHasAutoSelected = true;
		}

		if(ShouldSelectRespond() && CurrentSelectState != UnselectedStartState)
		{
			GameObject cObj = GameObject.Find(CurrentSelectState);
			// alreadySelecting prevents a nested SetSelectedGameObject while the EventSystem is
			// still handling a selection change.
			if(cObj != null && !EventSystem.current.alreadySelecting && cObj != EventSystem.current.currentSelectedGameObject)
			{
				print("Auto Select: " + CurrentSelectState + ", " + this.gameObject.name);
				EventSystem.current.SetSelectedGameObject(cObj,new BaseEventData(EventSystem.current));
			}
		}
    }
	
	public bool IsActive()
	{
		return gameObject.activeSelf;
	}
	
	/// <summary>
	/// Breadth-first search in one direction. Each neighbour of the current layer is checked in
	/// list order, and the first one whose GameObject is found and active is returned. Inactive
	/// neighbours form the next layer. Example: A's right list is [B], B is inactive and B's right
	/// list is [C], which is active, so SwipeRight from A lands on C. Returns null for a null root
	/// or when nothing active is reachable.
	/// </summary>
	private LinkNode FindNextLinkNode(LinkNode rootNode, Func<LinkNode, List<LinkNode>> nextNodes)
	{
		LinkNode nextLinkNode = null;

		List<LinkNode> curr_nodes = new List<LinkNode>();
		if (rootNode != null)
			curr_nodes.Add(rootNode);

		while (curr_nodes.Count > 0 && nextLinkNode == null)
		{
			List<LinkNode> next_nodes = new List<LinkNode>();

			for (int i = 0; i < curr_nodes.Count; i++)
			{
				LinkNode node = curr_nodes[i];
				List<LinkNode> h_nodes = nextNodes(node);

				for (int j = 0; j < h_nodes.Count && nextLinkNode == null; j++)
				{
					LinkNode h_link = h_nodes[j];
					if (this.IsLinkNodeActive(h_link))
					{
						nextLinkNode = h_link;
						break;
					}
					else if (h_link != null)
						next_nodes.Add(h_link);
				}
			}

			// Only when no active node was found at this depth does the search move one layer
			// further.
			if (nextLinkNode == null)
				curr_nodes = next_nodes;
		}

		return nextLinkNode;
	}

	/// <summary>
	/// Moves to the nearest active node above the current one. OnSelectStateChanged fires only if
	/// SelectState succeeded, while OnSwipeUp fires on every accepted swipe, even when nothing
	/// moved.
	/// </summary>
	public void SwipeUp()
	{
		if (ShouldSelectRespond())
		{
			LinkNode link = this.FindNextLinkNode(this.getLinkNode(CurrentSelectState), (node) => { return node.TopNodes; } );

			if (link != null && SelectState(link.Name))
			{
				OnSelectStateChanged(link.Name);
			}

			OnSwipeUp();
		}
	}

	/// <summary>
	/// Same flow as SwipeUp, following BotNodes.
	/// </summary>
	public void SwipeDown()
	{
		if (ShouldSelectRespond())
		{
			LinkNode link = this.FindNextLinkNode(this.getLinkNode(CurrentSelectState), (node) => { return node.BotNodes; } );

			if (link != null && SelectState(link.Name))
			{
				OnSelectStateChanged(link.Name);
			}

			OnSwipeDown();
		}
	}

	/// <summary>
	/// Same flow as SwipeUp, following LeftNodes.
	/// </summary>
	public void SwipeLeft()
	{
		if (ShouldSelectRespond())
		{
			LinkNode link = this.FindNextLinkNode(this.getLinkNode(CurrentSelectState), (node) => { return node.LeftNodes; } );

			if (link != null && SelectState(link.Name))
			{
				OnSelectStateChanged(link.Name);
			}

			OnSwipeLeft();
		}
	}

	/// <summary>
	/// Same flow as SwipeUp, following RightNodes.
	/// </summary>
	public void SwipeRight()
	{
		if (ShouldSelectRespond())
		{
			LinkNode link = this.FindNextLinkNode(this.getLinkNode(CurrentSelectState), (node) => { return node.RightNodes; } );
			
			if (link != null && SelectState(link.Name))
			{
				OnSelectStateChanged(link.Name);
			}

			OnSwipeRight();
		}
	}

	/// <summary>
	/// getLinkNode never returns null, so the check only filters out the sentinel, although the
	/// lookup still adds a node under the sentinel name. OnSubmitPressed runs either way.
	/// </summary>
	public void SubmitPressed()
	{
		if (ShouldSelectRespond())
		{
			LinkNode link = this.getLinkNode(CurrentSelectState);
			if( link != null && link.Name != UnselectedStartState )
			{
                OnStateSelected(link.Name);
			}

			OnSubmitPressed();
		}
	}

	public void MenuPressed()
	{
		if (ShouldSelectRespond())
		{
			OnMenuPressed();
		}
	}

	/// <summary>
	/// Empty virtual hooks that the input methods above call; concrete panels override the ones
	/// they need.
	/// </summary>
	public virtual void OnSwipeUp()
	{

	}
	
	public virtual void OnSwipeDown()
	{

	}
	
	public virtual void OnSwipeLeft()
	{

	}
	
	public virtual void OnSwipeRight()
	{

	}

	public virtual void OnStateSelected(string name)
	{

	}
	
	public virtual void OnSubmitPressed()
	{
	
	}

	public virtual void OnMenuPressed()
	{
		
	}

	public virtual void OnSelectStateChanged(string name)
	{
		
	}

	/// <summary>
	/// Name of the selected GameObject as last set by SelectState or ResetSelectToStartState; the
	/// sentinel when nothing is selected.
	/// </summary>
	public string CurrentSelectState
	{
		get
		{
			return mCurrentState;
		}
	}

	/// <summary>
	/// Defaults to false, so SelectState and ShouldSelectRespond refuse everything until it is set
	/// true.
	/// </summary>
	public bool SelectEnabled {get; set;}

	/// <summary>
	/// Adds a two-way left/right edge and creates either node if needed; the IndexOf checks keep
	/// repeated calls from duplicating edges. Example: after LinkHorizontalSelect("A","B"),
	/// SwipeRight from A tries B and SwipeLeft from B tries A.
	/// </summary>
	public void LinkHorizontalSelect(string leftName, string rightName)
	{
		LinkNode left_node = this.getLinkNode(leftName);
		LinkNode right_node = this.getLinkNode(rightName);

		if (left_node.RightNodes.IndexOf(right_node) < 0)
			left_node.RightNodes.Add(right_node);

		if (right_node.LeftNodes.IndexOf(left_node) < 0)
			right_node.LeftNodes.Add(left_node);
	}

	/// <summary>
	/// The vertical counterpart, taking the bottom name first: botName gets topName as its up
	/// neighbour, and topName gets botName as its down neighbour.
	/// </summary>
	public void LinkVerticalSelect(string botName, string topName)
	{
		LinkNode bot_node = this.getLinkNode(botName);
		LinkNode top_node = this.getLinkNode(topName);

		if (bot_node.TopNodes.IndexOf(top_node) < 0)
			bot_node.TopNodes.Add(top_node);

		if (top_node.BotNodes.IndexOf(bot_node) < 0)
			top_node.BotNodes.Add(bot_node);
	}

    /// <summary>
    /// Creates the node if needed; the flag takes effect the next time SelectState picks that name.
    /// </summary>
    public void SetLinkNodeAutoPress(string name, bool auto = true)
    {
        LinkNode node = this.getLinkNode(name);
        node.autoPress = auto;
    }

	/// <summary>
	/// Registers the node and arms OnGUI to select it once; mCurrentState is left unchanged until
	/// that happens.
	/// </summary>
	public void SetSelectStartState( string state )
	{
		this.getLinkNode(state);
		mStartState = state;
		mHasAutoSelected = false;
	}

	/// <summary>
	/// Goes back to the start state without SelectState, so autoPress is not triggered. Clearing
	/// the EventSystem selection lets OnGUI reselect the start object by name on its next pass.
	/// </summary>
	public void ResetSelectToStartState()
	{
		mCurrentState = mStartState;
		EventSystem.current.SetSelectedGameObject(null);
	}

	/// <summary>
	/// Input passes only when selection is enabled and the menu is responding. A panel with a
	/// ModalView must also be the top of the manager's ModalQueue, and a panel without one needs an
	/// empty queue. Returns false if there is no manager instance or it has no ModalQueue.
	/// </summary>
	public bool ShouldSelectRespond()
	{
		if(!SelectEnabled || !IsMenuResponding)
			return false;

        ModalView mv = GetComponent<ModalView>();
        newUIManager uimgr = newUIManager.GetInstance();
		// The conditional uses Unity's object-to-bool conversion, which is false for a missing or
		// destroyed manager.
		ModalQueue mq = uimgr ? newUIManager.GetInstance().gameObject.GetComponent<ModalQueue>() : null;

		if(mv != null && mq != null)
		{
            return mv == mq.GetTopModal();
		}
		else if(mq != null)
		{
			return mq.GetTopModal() == null;
		}
		return false;
	}

	/// <summary>
	/// Matches the exact runtime type, so a subclass of T is not returned; null when no panel
	/// matches.
	/// </summary>
	protected T GetPanel<T>(List<newMenuScript> panels) where T : newMenuScript
	{
		for (int i = 0; i < panels.Count; i++)
		{
            System.Type curType = typeof(T);
			if ( curType == panels[i].GetType())
				return (T)panels[i];
		}
		return null;
	}

	/// <summary>
	/// Instantiates the first prefab whose newMenuScript is exactly T and parents it with
	/// worldPositionStays false, so it keeps its local layout. Returns null when no prefab matches.
	/// </summary>
	protected T MakePanel<T>(GameObject[] prefabs, Transform parent) where T : newMenuScript
	{
		for( int i = 0 ; i < prefabs.Length ; ++i )
		{
			newMenuScript panelScript = prefabs[i].GetComponent<newMenuScript>();
            System.Type curType = typeof(T);
			if( curType == panelScript.GetType() )
			{
				Transform node = (GameObject.Instantiate(prefabs[i]) as GameObject).transform;
				node.SetParent( parent , false );
				return node.GetComponent<newMenuScript>() as T;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Instantiates every prefab under parent in array order; a prefab without a newMenuScript adds
	/// a null entry.
	/// </summary>
	protected List<newMenuScript> LoadPanels(GameObject[] prefabs, Transform parent)
	{
		List<newMenuScript> panels = new List<newMenuScript>();
		for( int i = 0 ; i < prefabs.Length ; ++i )
		{
			Transform node = (GameObject.Instantiate(prefabs[i]) as GameObject).transform;
			node.SetParent( parent , false );
			panels.Add(node.GetComponent<newMenuScript>());
		}
		return panels;
	}

	/// <summary>
	/// A node is active only when GameObject.Find locates an object with its name and that object's
	/// activeSelf is true; a null node is inactive.
	/// </summary>
	private bool IsLinkNodeActive(LinkNode node)
	{
		if (node == null)
			return false;

		GameObject go = GameObject.Find(node.Name);
		if (go != null && go.activeSelf)
			return true;

		return false;
	}

	/// <summary>
	/// Succeeds only when the name is not the sentinel, SelectEnabled is true and an object with
	/// that name is found. That object then becomes the current state and the EventSystem
	/// selection. With autoPress, the Button's onClick is also invoked, so selecting such a node
	/// acts like a press.
	/// </summary>
	public bool SelectState(string name)
	{
		if (SelectEnabled == false)
			return false;

		bool result = false;
		if (name != UnselectedStartState)
		{
			GameObject cObj = GameObject.Find(name);
			if (cObj != null)
			{
				mCurrentState = name;
				EventSystem.current.SetSelectedGameObject(cObj, new BaseEventData(EventSystem.current));

				LinkNode link = this.getLinkNode(name);
				if (link.autoPress)
				{
					// 自动按下
					Button btn = cObj.GetComponent<Button>();
					if (btn.onClick != null)
						btn.onClick.Invoke();
				}

				result = true;
			}
			else
				print("Failed to find gameObject: " + name);
		}

		return result;
	}
	
	/// <summary>
	/// Get-or-create lookup that never returns null; an unknown name gets a new unlinked node
	/// stored for later calls.
	/// </summary>
	private LinkNode getLinkNode(string name)
	{
		LinkNode rn = null;

		if (mLinkNodes.TryGetValue(name, out rn))
		{
			return rn;
		}
		
		rn = new LinkNode(name);
		mLinkNodes[name] = rn;
		
		return rn;
	}

	/// <summary>
	/// Unlike ResetSelectToStartState, this leaves the current state at the sentinel, so OnGUI
	/// stops reselecting anything.
	/// </summary>
	protected void ClearCurrentState()
	{
		EventSystem.current.SetSelectedGameObject(null);
		mCurrentState = UnselectedStartState;
	}

	/// <summary>
	/// Drops the whole graph, including autoPress flags; the grid maps stay until the next
	/// LinkGridLayoutNodes.
	/// </summary>
	protected void ClearLinkNodes()
	{
		mLinkNodes = new Dictionary<string, LinkNode>();
	}

	/// <summary>
	/// Position of rootNode in the last grid visiting order, or -1 when it is absent.
	/// </summary>
	protected int CalculateGridIndex(string rootNode)
	{
		int index = 0;
		foreach (KeyValuePair<Vector2, string> pair in mGridLinkOrder)
		{
			if (pair.Value == rootNode)
				return index;

			++index;
		}
		return -1;
	}

	/// <summary>
	/// Scans the visiting order: left ends as the entry at rootIndex and right as the entry just
	/// after it. Example: with order [a,b,c] and rootIndex 1, left is b and right is c, so
	/// preferLeft returns b and otherwise c. rootIndex 2 leaves right null, so preferLeft false
	/// gives null. An index out of range or no grid yet also gives null.
	/// </summary>
	protected string FindPreviousByIndex(int rootIndex, bool preferLeft)
	{
		if (mGridLinkNodes == null)
			return null;

		int index = 0;
		string left = null;
		string right = null;
		if (rootIndex >= 0 && rootIndex < mGridLinkOrder.Count)
		{
			foreach (KeyValuePair<Vector2, string> pair in mGridLinkOrder)
			{
				if (index <= rootIndex)
					left = pair.Value;
				else if (right == null)
					right = pair.Value;
				++index;
			}
		}
		
		if (preferLeft && left != null)
			return left;
		if (right != null)
			return right;
		
		return null;
	}

	/// <summary>
	/// Gives each grid cell's first active Button a name of the form gridName_row_col and links it
	/// to its neighbours. Rows of later grids continue below earlier ones. Edges from earlier runs
	/// persist unless ClearLinkNodes is called first. A null entryNode picks the first active cell
	/// as entry; an explicit one becomes the up neighbour of every row-0 cell. Returns the cell to
	/// focus: first active at or after retainFocusNode's old position, else last active before it,
	/// else the active entry, else the sentinel.
	/// </summary>
	protected string LinkGridLayoutNodes(string entryNode, string retainFocusNode = null)
	{
		bool autoEntry = entryNode == null;
		
		// A retained focus is looked up in the previous cell map, so it is dropped on the first
		// run or when it is the sentinel.
		if (retainFocusNode == UnselectedStartState || mGridLinkNodes == null)
			retainFocusNode = null;
		
		// (-1,-1) marks no old position; otherwise x holds the old row and y the old column.
		Vector2 focusPos = new Vector2(-1,-1);
		if (retainFocusNode != null)
		{
			foreach (KeyValuePair<Vector2, string> pair in mGridLinkNodes)
			{
				if (pair.Value == retainFocusNode)
				{
					focusPos = pair.Key;
				}
			}
		}
		
		Dictionary<Vector2, string> cells = new Dictionary<Vector2, string>();
		List<KeyValuePair<Vector2, string>> order = new List<KeyValuePair<Vector2, string>>();

		int gridPageRowBase = 0;
		int gridMaxCol = 0;
		
		GridLayoutGroup[] groups = gameObject.GetComponentsInChildren<GridLayoutGroup>();
		foreach (GridLayoutGroup grid in groups)
		{
			// 在处理每个grid的网格时，重置行、列计算。最后将它们重新命名，编号并互相连接。
			string gridNodeName = grid.gameObject.name; // 使用节点名字来识别
			// constraintCount is used as the number of columns whatever constraint mode the grid
			// uses.
			int line_number = grid.constraintCount;
			int line_count = 0;
			int col_count = 0;
			
			int total_cell = 0;
			for (int j = 0; j < grid.transform.childCount; ++j)
			{
				Transform node = grid.transform.GetChild(j);
				if (node.gameObject.activeSelf == false)
					continue;
				
				// Only active children advance the count, so hidden children leave no holes.
				// Example: with constraintCount 3, the sixth active child (total_cell 5) lands at
				// row 1, column 2.
				int line_index = total_cell / line_number;
				int col_index = total_cell % line_number;
				total_cell ++;
				
				// Only the first Button found under the child is used; a child without one still
				// takes its slot, leaving a gap in cells.
				UnityEngine.Object[] c = node.gameObject.GetComponentsInChildren(typeof(Button));
				if (c.Length > 0)
				{
					Button btn = c[0] as Button;
					if (btn.gameObject.activeSelf)
					{
						int gridPageRow = gridPageRowBase + line_index;
						string cellName = gridNodeName + "_" + gridPageRow + "_" + col_index;
						
						// Renaming is how GameObject.Find, IsLinkNodeActive and SelectState reach
						// the button; the global row keeps names distinct across grids.
						btn.gameObject.name = cellName;
						
						// Small whole numbers are exact in float, so these Vector2 keys compare
						// reliably.
						cells.Add(new Vector2(gridPageRow, col_index), cellName);
						order.Add(new KeyValuePair<Vector2, string>(new Vector2(gridPageRow, col_index), cellName));
						
						print("GRID [" + gridNodeName + "] [" + j + "] = [" + cellName + "]");
					}
				}
				
				// 记录此网格页的行数、最大列数
				if (line_index + 1 > line_count)
				{
					line_count = line_index + 1;
				}
				if (col_index + 1 > col_count)
				{
					col_count = col_index + 1;
				}
			}
			
			// The next grid starts below this one. Example: 5 active cells in 3 columns span 2
			// rows, so the next grid begins at row 2.
			gridPageRowBase += line_count;
			// The link pass below scans as many columns as the widest grid has.
			gridMaxCol = Math.Max(gridMaxCol, col_count);
		}
		
		// 连接到此page中所有按钮到下一级
		string topRowNodeNameA = null;
		string topRowNodeNameB = null;

		for (int row = 0; row < gridPageRowBase; ++row)
        {
			for (int col = 0; col < gridMaxCol; ++col)
            {
				string cell = string.Empty;
				// TryGetValue leaves cell null for an empty position, which the check below skips.
				cells.TryGetValue(new Vector2(row, col), out cell);
				
				if (cell != null && cell.Length > 0)
                {
					// 查找此页第一个节点作为此页入口节点
					if (autoEntry && entryNode == null)
                    {
						// Without an explicit entry, the first active cell in row-by-row order
						// becomes the entry.
						LinkNode rn = this.getLinkNode(cell);
						if (this.IsLinkNodeActive(rn))
                        {
							entryNode = cell;
						}
					}
					
					// 自动连接cell左右相邻节点
					GridLinkLeft(cells, cell, row, col - 1);
					// Left and right links reach only the adjacent column, so a gap leaves the
					// cell without a link on that side.
					GridLinkRight(cells, cell, row, col + 1);

                    // 向下寻找连接可能的节点cell
                    GridLinkDown(cells, cell, row + 1, col);
                    // Down candidates list the same column first, then the other columns of the
                    // next row from left to right. Example: a cell at (0,2) whose next row has
                    // only columns 0 and 1 gets BotNodes [(1,0),(1,1)], so a swipe down picks the
                    // leftmost active one.
                    for (int ii = 0; ii < gridMaxCol; ++ii)
                    {
                        if (ii != col)
                            GridLinkDown(cells, cell, (row + 1), ii);
                    }

					// 自动连接cell父节点
                    if (row == 0 && !autoEntry && entryNode != null)
                    {
						// With an explicit entry, each top-row cell links up to it and the entry
						// gets that cell as a down neighbour; otherwise up candidates mirror the
						// down search.
						LinkVerticalSelect(cell, entryNode);
					}
					else
                    {
                        // 向上寻找连接可能的节点cell
                        GridLinkUp(cells, cell, (row - 1), col);
                        for (int jj = 0; jj < gridMaxCol; ++jj)
                        {
                            if (jj != col)
                                GridLinkUp(cells, cell, (row - 1), jj);
                        }
                    }
					
					// With a retained focus, A ends as the last active cell before the old
					// position and B as the first active cell at or after it. Example: if the old
					// focus was (1,1) and that cell is gone, B becomes (1,2) when active, else a
					// later cell; with none, A gives (1,0).
					if (focusPos.x != -1 && focusPos.y != -1)
                    {
						if (row < focusPos.x || (row == focusPos.x && col < focusPos.y))
                        {
							LinkNode rn = this.getLinkNode(cell);
							if (this.IsLinkNodeActive(rn))
								topRowNodeNameA = cell;
						}
						
						// 依次寻找大于等于的cell
						if ((row > focusPos.x || (row == focusPos.x && col >= focusPos.y)) && topRowNodeNameB == null)
                        {
							LinkNode rn = this.getLinkNode(cell);
							if (this.IsLinkNodeActive(rn))
								topRowNodeNameB = cell;
						}
					}
				}
			}
		}
		
		// Stored only now, so the focus lookup above used the previous run's map.
		mGridLinkNodes = cells;
		mGridLinkOrder = order;

		if (topRowNodeNameB != null)
			return topRowNodeNameB;
		if (topRowNodeNameA != null)
			return topRowNodeNameA;

		if (entryNode != null && this.IsLinkNodeActive(this.getLinkNode(entryNode)))
			return entryNode;

		return UnselectedStartState;
	}
	
	/// <summary>
	/// This and the next three helpers add a one-way edge from cellName to the cell at (row, col),
	/// if one exists. The reverse edge is added when that cell is processed with the opposite
	/// helper.
	/// </summary>
	private void GridLinkLeft(Dictionary<Vector2, string> cells, string cellName, int row, int col)
    {
		Vector2 test = new Vector2(row, col);

		if (cells.ContainsKey(test))
        {
			LinkNode cell = this.getLinkNode(cellName);
			LinkNode left = this.getLinkNode(cells[test]);

			if (cell != null && left != null && cell.LeftNodes.IndexOf(left) < 0)
				cell.LeftNodes.Add(left);
		}
	}
	
	private void GridLinkRight(Dictionary<Vector2, string> cells, string cellName, int row, int col)
    {
		Vector2 test = new Vector2(row, col);
		
		if (cells.ContainsKey(test))
        {
			LinkNode cell = this.getLinkNode(cellName);
			LinkNode right = this.getLinkNode(cells[test]);
			
			if (cell != null && right != null && cell.RightNodes.IndexOf(right) < 0)
				cell.RightNodes.Add(right);
		}
	}

	private void GridLinkUp(Dictionary<Vector2, string> cells, string cellName, int row, int col)
    {
		Vector2 test = new Vector2(row, col);
		
		if (cells.ContainsKey(test))
        {
			LinkNode cell = this.getLinkNode(cellName);
			LinkNode top = this.getLinkNode(cells[test]);

			if (cell != null && top != null && cell.TopNodes.IndexOf(top) < 0)
				cell.TopNodes.Add(top);
		}
	}
	
	private void GridLinkDown(Dictionary<Vector2, string> cells, string cellName, int row, int col)
    {
		Vector2 test = new Vector2(row, col);
		
		if (cells.ContainsKey(test))
        {
			LinkNode cell = this.getLinkNode(cellName);
			LinkNode bot = this.getLinkNode(cells[test]);

			if (cell != null && bot != null && cell.BotNodes.IndexOf(bot) < 0)
				cell.BotNodes.Add(bot);
		}
	}
}
