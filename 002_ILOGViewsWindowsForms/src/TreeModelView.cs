using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using System.Collections;

namespace ILOG.Views.Windows.Forms
{
	/// <summary>
	/// Filtered and grouped view over an ITreeModel
	/// </summary>
	public class TreeModelView : ITreeModel
	{
		#region Fields

		ITreeModel _model;
		IRowFilter _filter;
		IRowGroup _group;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="model">Model to filter</param>
		public TreeModelView(ITreeModel model) : this(model, (IRowGroup) null, (IRowFilter) null)
		{
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="model">Model to filter</param>
		/// <param name="filter">Filter to use</param>
		public TreeModelView(ITreeModel model, IRowFilter filter) : this(model, (IRowGroup) null, filter)
		{
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="model">Model to filter</param>
		/// <param name="group">Group to use</param>
		public TreeModelView(ITreeModel model, IRowGroup group) : this(model, group, (IRowFilter) null)
		{
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="model">Model to filter</param>
		/// <param name="group">Group to use</param>
		/// <param name="filter">Filter to use</param>
		public TreeModelView(ITreeModel model, IRowGroup group, IRowFilter filter)
		{
			// Group and filter are assigned before the model so that attaching the model
			// invalidates the view only once with the final settings.
			if (group != null)
			{
				RowGroup = group;
			}
			if (filter != null)
			{
				RowFilter = filter;
			}
			TreeModel = model;
		}
		#endregion

		#region Events

		/// <summary>
		/// Query Node Index event (during mapping)
		/// </summary>
		public event QueryNodeIndexEventHandler QueryNodeIndex = null;

		#endregion

		#region Properties

		/// <summary>
		/// The tree model
		/// </summary>
		public ITreeModel TreeModel
		{
			get
			{
				return _model;
			}
			set
			{
				// The model is re-attached even when the same value is set while the current model
				// is null. A null value is replaced by an empty DefaultTreeModel, so _model is
				// never null after the constructor.
				if (_model == null || (_model != value))
				{
					// Detach from the old model before switching, so events and disposal of a
					// replaced model no longer affect this view.
					if (_model is IComponent)
						((IComponent) _model).Disposed -= new EventHandler(DetachTreeModel);
					
					if (_model != null)
					{
						// stop listening to model events
						_model.TreeModelChanged -= new TreeModelChangeEventHandler(TreeModelHasChanged);
					}

					if (value == null)
						value = new DefaultTreeModel();

					_model = value;

					if (_model is IComponent)
						((IComponent) _model).Disposed += new EventHandler(DetachTreeModel);
					
					// listen to model events
					_model.TreeModelChanged += new TreeModelChangeEventHandler(TreeModelHasChanged);

					InvalidateView();
				}
			}
		}

		/// <summary>
		/// When the underlying component is disposed, the view falls back to an empty default
		/// model.
		/// </summary>
		void DetachTreeModel(object sender, EventArgs e)
		{
			TreeModel = null;
		}

		/// <summary>
		/// Dispatch TreeModelChanged event
		/// </summary>
		protected virtual void OnTreeModelChanged(TreeModelChangeEventArgs e)
		{
			if (TreeModelChanged != null)
				TreeModelChanged(this, e);
		}

		/// <summary>
		/// Reference to the row filter
		/// </summary>
		public IRowFilter RowFilter
		{
			get
			{
				return _filter;
			}
			set
			{
				// Setting the same filter again does nothing. A different value always forces a
				// full remap, even when set to null.
				if ( _filter == value)
					return;

				if ( _filter != null )
				{
					_filter.RowFilterChanged -= new EventHandler(RowFilterChanged);
				}
				_filter = value;
				if ( _filter != null )
				{
					_filter.RowFilterChanged += new EventHandler(RowFilterChanged);
				}

				// invalidate view
				InvalidateView(true);
			}
		}

		/// <summary>
		/// Reference to the row group
		/// </summary>
		public IRowGroup RowGroup
		{
			get
			{
				return _group;
			}
			set
			{
				if ( _group == value)
					return;

				if ( _group != null )
				{
					_group.RowGroupChanged -= new EventHandler(RowGroupChanged);
				}
				_group = value;
				if ( _group != null)
				{
					_group.RowGroupChanged += new EventHandler(RowGroupChanged);
				}
				
				// invalidate view
				InvalidateView(true);
			}
		}

		/// <summary>
		/// Set to true is some nodes contains no filtered row
		/// </summary>
		public bool NeedsMapping
		{
			get
			{
				// _forceMapping marks a pending rebuild, and _needsMapping marks an active
				// mapping. While neither is set, every query goes directly to the underlying
				// model.
				return _forceMapping || _needsMapping;
			}
		}
		/// <summary>
		/// Only mark the mapping stale; the rebuild happens on the next query through ValidateView.
		/// </summary>
		void RowFilterChanged(object sender, EventArgs e)
		{
			// invalidate view
			_forceMapping = true;
			
			// notify
			OnTreeModelChanged(new TreeModelChangeEventArgs());
		}

		void RowGroupChanged(object sender, EventArgs e)
		{
			// invalidate view
			_forceMapping = true;
			
			// notify
			OnTreeModelChanged(new TreeModelChangeEventArgs());
		}
		#endregion

		#region Methods

		/// <summary>
		/// Reset this view
		/// </summary>
		public void ResetView()
		{
			// Dropping both filter and group returns the view to pass-through mode. Without a
			// mapping it only re-notifies listeners.
			if ( NeedsMapping )
			{
				if (_filter != null)
				{
					_filter.RowFilterChanged -= new EventHandler(RowFilterChanged);
					_filter = null;
				}
				if (_group != null)
				{
					_group.RowGroupChanged -= new EventHandler(RowGroupChanged);
					_group = null;
				}

				_forceMapping = false;
				_needsMapping = false;
				ClearNodes();
				_groupIDs.Clear();
				_groups.Clear();
			}
			// notify
			OnTreeModelChanged(new TreeModelChangeEventArgs());
		}


		/// <summary>
		/// Invalidate the view
		/// </summary>
		public void InvalidateView()
		{
			InvalidateView(NeedsMapping);
		}

		/// <summary>
		/// Invalidate the view
		/// </summary>
		/// <param name="forceMapping">force mapping</param>
		public void InvalidateView(bool forceMapping)
		{
			// Group caches are cleared because group objects are rebuilt during the next mapping.
			if ( forceMapping )
			{
				_forceMapping = true;
				_groupIDs.Clear();
				_groups.Clear();
			}
			// notify
			OnTreeModelChanged(new TreeModelChangeEventArgs());
		}

		/// <summary>
		/// Move node to new index position.
		/// </summary>
		/// <param name="node">node to move</param>
		/// <param name="newIndex">new node index</param>
		public void MoveNode(object node, int newIndex)
		{
			// Mapping is built lazily; forcing it here means the node list reflects the current
			// model before the move.
			if (!NeedsMapping)
				RefreshView();

			Node n = _nodes.GetNode(node);
			if (n != null)
			{
				// Subnodes is null when the parent has no children. The list is reordered in
				// place, and a newIndex out of range makes Insert throw.
				ArrayList list = n.Parent.Subnodes;
				if ( list == null )
					throw new ArgumentException("No child to move under the specified node !");

				int oldIndex = list.IndexOf(n);
				list.RemoveAt(oldIndex);
				list.Insert(newIndex, n);

				OnTreeModelChanged(new TreeModelChangeEventArgs(node, n.Parent.Value, oldIndex, n.Parent.Value, newIndex));
			}
			else
			{
				// A node that is not mapped yet, for example one that is filtered out, has its
				// target index remembered and applied when it is later added.
				_preferredIndex[node] = newIndex;
			}
		}

		/// <summary>
		/// Sort row grouped under a given node using a mapping name.
		/// </summary>
		/// <param name="node">the parent node</param>
		/// <param name="mappingName">the property to sort on</param>
		public void SortRows(object node, string mappingName, bool ascending, int depth)
		{
			if ( GetChildCount(node) == 0 )     // no child
				return;
			
			IComparer comparer = new MappingNameComparer(mappingName, ascending);
			SortRows(node, comparer, depth);
		}

		/// <summary>
		/// Sort row grouped under a given node using a comparer.
		/// </summary>
		/// <param name="node">the parent node</param>
		/// <param name="comparer">the comparer to use</param>
		public void SortRows(object node, IComparer comparer, int depth)
		{
			// The user comparer is wrapped so that it receives row values instead of internal Node
			// objects.
			comparer = new NodeComparer(comparer);
			SortRows(node, comparer, depth, true);
		}
		void SortRows(object node, IComparer comparer, int depth, bool notify)
		{
			int count = GetChildCount(node);
			if ( count == 0 )     // no child
				return;

			// Only the top-level call refreshes and notifies. Recursive calls reuse the same
			// mapping and stay silent, so a deep sort raises a single change event.
			if ( notify && ! NeedsMapping)
				RefreshView();

			// sort nodes
			ArrayList childs = _nodes.GetChildNodes(node);
			if (childs != null)
			{
				childs.Sort(comparer);
				if ( depth != 0)
				{
					foreach ( Node child in childs)
					{
						// A negative depth sorts every level; a positive depth counts down to
						// zero.
						SortRows(child.Value, comparer, depth < 0 ? depth : depth-1, false);
					}
				}
			}

			if ( notify )
			// notify
				OnTreeModelChanged(new TreeModelChangeEventArgs(node));
		}
		int AddNode(object parent, object child)
		{
			// Missing ancestors are added first, recursively through GetGroup, so a filtered row
			// keeps its path even when intermediate rows fail the filter.
			if ( parent != null && ! _nodes.Contains(parent) )
				AddNode(GetGroup(parent), parent);

			return InternalAddNode(parent, child);
		}

		int InternalAddNode(object parent, object child)
		{
			Node pn = _nodes.GetNode(parent);
			ICollection nodes = pn.Subnodes;
			// A preferred index set by MoveNode before the node was mapped is used once and then
			// dropped. A negative or missing index appends the node at the end.
			object o = _preferredIndex[child];

			int index = o != null ? (int) o : -1;
			if (index < 0)
				index = nodes != null ? nodes.Count : 0;

			if (o != null)
				_preferredIndex.Remove(child);

			// dispatch QueryNodeIndex event
			_queryNodeIndexArgs.Initialize(parent, child, index);
			// Handlers may change the index. A negative result again means append. The shared args
			// object is cleaned afterwards, so it must not be held onto after the event.
			OnQueryNodeIndex(_queryNodeIndexArgs);
			index = _queryNodeIndexArgs.Index;
			if (index < 0)
				index = nodes != null ? nodes.Count : 0;
			_queryNodeIndexArgs.Clean();

			_nodes.AddNode(pn, index, new Node(child));
			return index;
		}

		/// <summary>
		/// Dispatch the QueryNodeIndex event
		/// </summary>
		protected virtual void OnQueryNodeIndex(QueryNodeIndexEventArgs e)
		{
			if (QueryNodeIndex != null)
				QueryNodeIndex(this, e);
		}


		/// <summary>
		/// Clear all nodes
		/// </summary>
		void ClearNodes()
		{
			_nodes.Clear();
		}


		/// <summary>
		/// Clear node
		/// </summary>
		/// <param name="o">the row to clear.</param>
		/// <remarks>
		/// If o is null, process from top
		/// </remarks>
		void ClearNode(object o)
		{
			if (o == null)
			{
				_nodes.Clear();
				return;
			}

			Node n = _nodes.GetNode(o);
			if (n != null)
				_nodes.RemoveNode(n);
		}

		/// <summary>
		/// Populate under a node.
		/// </summary>
		/// <param name="node">the node to populate under</param>
		void PopulateNode(object node)
		{
			// The root (null) is never added as a row. Children are visited even when their parent
			// is filtered out, so a matching descendant still appears under its nearest visible
			// ancestor.
			if (node != null && FilterRow(node))
			{
				AddNode(GetGroup(node), node);
			}

			int count = _model.GetChildCount(node);
			for (int i = 0; i < count; i++)
			{
				PopulateNode(_model.GetChild(node, i));
			}
		}

		/// <summary>
		/// Refresh all nodes.
		/// </summary>
		void RefreshNodes()
		{
			RefreshNode(null);
		}

		/// <summary>
		/// Refresh a node
		/// </summary>
		/// <param name="node">the node to refresh.</param>
		void RefreshNode(object node)
		{
			ClearNode(node);
			PopulateNode(node);
		}

		/// <summary>
		/// Refresh the view.
		/// </summary>
		void RefreshView()
		{
			_needsMapping = true;
			RefreshNodes();
		}

		/// <summary>
		/// Validate node
		/// </summary>
		void ValidateView()
		{
			// The flag is cleared before refreshing so that queries made during the refresh do not
			// start it again.
			if (_forceMapping)
			{
				_forceMapping = false;
				RefreshView();
			}
		}

		Node GetFirstVisibleParent(object o)
		{
			// Walk the group or parent chain up to the first ancestor that already has a node. If
			// there is none, the root is used.
			for (object parent = GetGroup(o); parent != null; parent = GetGroup(parent))
			{
				Node n = _nodes.GetNode(parent);
				if (n != null)
					return n;
			}
			return _nodes.Root;
		}

		Node GetFirstFilteredParent(object o)
		{
			// special case: the only child of the filtered parent has been removed
			Node parentNode = _nodes.GetParentNode(o);
			// Climb past each ancestor whose only visible child is the one being removed and which
			// would not be shown by itself, because it is either gone from the model or rejected
			// by the filter. The node returned is the highest one that disappears, and
			// notifications are raised on that node.
			while (parentNode != _nodes.Root && 						
				parentNode.Subnodes != null && parentNode.Subnodes.Count == 1 && 
			      (!_model.Contains(parentNode.Value) || 
				!FilterRow(parentNode.Value)))
			      		parentNode = parentNode.Parent;

			return parentNode;
		}

		/// <summary>
		/// Update the nodes when nodes are reset
		/// </summary>
		/// <param name="e">event args</param>
		void NodesReset(TreeModelChangeEventArgs e)
		{
			// current node is root or group
			if ( e.Node == null || _group != null)
			{
				// need to invalidate the view
				InvalidateView();
				return;
			}

			// test if node was visible
			bool isvisible = _nodes.Contains(e.Node);
			// The visible ancestor is captured before the refresh because the refresh removes the
			// node's subtree.
			Node parentNode = isvisible ? null: GetFirstVisibleParent(e.Node);			

			// refresh node childs
			RefreshNode(e.Node);

			bool isvisibleAfterwards = _nodes.Contains(e.Node);

			if (isvisible)
			{
				if (isvisibleAfterwards)
				{
					OnTreeModelChanged(e);
				}
				else
				{
					parentNode = GetFirstVisibleParent(e.Node);
					OnTreeModelChanged(new TreeModelChangeEventArgs(parentNode.Value));
				}
			}
			else
			{
				if (isvisibleAfterwards)
				{
					OnTreeModelChanged(new TreeModelChangeEventArgs(parentNode.Value));
				}
			}
		}

		/// <summary>
		/// Update the nodes when nodes are changed
		/// </summary>
		/// <param name="e">event args</param>
		void NodesChanged(TreeModelChangeEventArgs e)
		{
			// current node is root or group
			if ( e.Nodes == null)
			{
				// need to invalidate the view
				InvalidateView();
				return;
			}

			ArrayList changedNodes = new ArrayList();

			// for each node
			foreach (object o in e.Nodes)
			{
				bool wasVisible = _nodes.Contains(o);
				bool isVisible = FilterRow(o);

				// When visibility changes, the row is added or removed. The notification is
				// reported at the first visible ancestor, naming the topmost node that newly
				// appeared.
				if ( wasVisible != isVisible)
				{
					if (isVisible)
					{
						// look for the first filtered parent
						Node parentNode = GetFirstVisibleParent(o);
						// add node
						int idx = AddNode(GetGroup(o), o);
						Node node = _nodes.GetNode(o);
						Node parent = node.Parent;
						Node appendedNode;
						
						if (parentNode != parent)
						{
							appendedNode = _nodes.GetNodeInParentHierarchy(parentNode, parent);
							idx = parentNode.Subnodes.IndexOf(appendedNode);
						}
						else
							appendedNode = node;
						
						OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Add, parentNode.Value, idx, new object[1]{appendedNode.Value}));						
					}
					else
					{
						Node node = _nodes.GetNode(o);
						ArrayList childs = node.Subnodes;
						// A row that is no longer matched stays visible while it still has visible
						// children, because it is needed as their ancestor.
						if (childs == null || childs.Count==0)
						{
							Node parentNode = GetFirstFilteredParent(o);

							Node n = _nodes.GetNodeInParentHierarchy(parentNode, node);
							int idx = parentNode.Subnodes.IndexOf(n);
							
							// remove node
							_nodes.RemoveNode(n);
							OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Delete, parentNode.Value, idx, new object[1]{n.Value}));						
						}
					}
				}
				else if (wasVisible)
				{
					if (RowGroup != null)
					{
						Node nodeval = _nodes.GetNode(o);
						Node nodeParent = nodeval.Parent;
						object objGrp = GetGroup(o);
						Node groupNode = _nodes.GetNode(objGrp);

						// When the row's group changed, it is removed from the old group and
						// re-added under the new one, with a delete followed by an add.
						if (nodeParent != groupNode)
						{
							// add node which will update the group.
							Node parentNode = GetFirstFilteredParent(o);
							Node n = _nodes.GetNodeInParentHierarchy(parentNode, nodeval);
							int idx = parentNode.Subnodes.IndexOf(n);

							// remove node
							_nodes.RemoveNode(n);
							OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Delete, parentNode.Value, idx, new object[1]{n.Value}));						

							// add node
							parentNode = GetFirstVisibleParent(o);
							idx = AddNode(objGrp, o);

							nodeval = _nodes.GetNode(o);
							groupNode = nodeval.Parent;
							Node appendedNode;
							if (parentNode != groupNode)
							{
								appendedNode = _nodes.GetNodeInParentHierarchy(parentNode, groupNode);
								idx = parentNode.Subnodes.IndexOf(appendedNode);
							}
							else
								appendedNode = nodeval;
							
							OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Add, parentNode.Value, idx, new object[1]{appendedNode.Value}));						
						}
						else
						{
							// store to group as optimization
							changedNodes.Add(o);
						}
					}
					else
					{
						// store to group as optimization
						changedNodes.Add(o);
					}
				}
			}

			// change has been optimize
			if (changedNodes.Count != 0)
			{
				// notify
				OnTreeModelChanged(new TreeModelChangeEventArgs(changedNodes.ToArray(), e.Property));
			}
		}

		/// <summary>
		/// Update the nodes when nodes just added
		/// </summary>
		/// <param name="e">event args</param>
		void NodesAdded(TreeModelChangeEventArgs e)
		{
			if (e.Children.Length == 0)
				return;	

			if (_group != null)
			{
				foreach ( object o in e.Children)
				{
					// test if there is a sub tree
					if ( _model.GetChildCount(o) != 0 )
					{
						InvalidateView();
						return;
					}

				}

				foreach ( object o in e.Children)
				{
					Node parentNode = GetFirstVisibleParent(o);
					
					// notify
					PopulateNode(o);

					Node n = _nodes.GetNode(o);
					if (n != null)
					{
						Node appendedNode = parentNode != n.Parent ? _nodes.GetNodeInParentHierarchy(parentNode, n.Parent) : n;
						int idx = appendedNode.Parent.Subnodes.IndexOf(appendedNode);
						OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Add, parentNode.Value, idx, new object[1]{appendedNode.Value}));						
					}
				}
			}
			else
			{
				Node parentNode = GetFirstVisibleParent(e.Children[0]);
				Node node = _nodes.GetNode(e.Node);
				
				
				if (parentNode != node)
				{
					foreach ( object o in e.Children)
					{
						// notify
						PopulateNode(o);
					}

					if ( parentNode.Subnodes == null )
						return;

					// get node
					if ( node == null)
						node = _nodes.GetNode(e.Node);
					if ( node == null)
						return;
				
					Node appendedNode = _nodes.GetNodeInParentHierarchy(parentNode, node);
					int idx = parentNode.Subnodes.IndexOf(appendedNode);
					OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Add, parentNode.Value, idx, new object[1]{appendedNode.Value}));						
				}
				else
				{
					// Up to five added rows are reported one by one. Larger batches are reported
					// as a single change of the parent.
					if (e.Children.Length <= 5)
					{
						// populate
						foreach ( object o in e.Children)
						{
							// notify
							PopulateNode(o);
							Node n = _nodes.GetNode(o);
							// maybe no node because it can be filtered out
							if (n != null)
							{
								int idx = node.Subnodes.IndexOf(n);
								OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Add, e.Node, idx, new object[1]{o}));						
							}
						}
					}
					else
					{
						foreach ( object o in e.Children)
						{
							PopulateNode(o);
						}
						OnTreeModelChanged(new TreeModelChangeEventArgs(e.Node));
					}
				}
			}
		}

		/// <summary>
		/// Update the nodes when nodes just removed
		/// </summary>
		/// <param name="e">event args</param>
		void NodesDeleted(TreeModelChangeEventArgs e)
		{
			if (e.Children.Length == 0)
				return;	

			if (_group != null)
			{
				// need to invalidate the view
				InvalidateView();
				return;
			}
			
			Node node = _nodes.GetNode(e.Node);
			if (node == null || node.Subnodes == null)
				return;
			
			// create an array with only visible child
			ArrayList children = new ArrayList(e.Children.Length);
			for (int i=0; i<e.Children.Length; i++)
			{
				Node nd = _nodes.GetNode(e.Children[i]);
				// Only children currently mapped directly under this parent count; filtered-out
				// ones need no notification.
				if (nd != null && nd.Parent == node)	
					children.Add(nd);
			}

			if (children.Count == 0)
				return;	
	
			// When every visible child is removed, a parent that is not matched itself loses its
			// only reason to stay visible and is removed along with its unmatched ancestors.
			if (node.Subnodes.Count == children.Count)
			{
				if (FilterRow(e.Node))
				{
					object[] subnodesVals = node.SubnodeValues;
					foreach ( Node nd in children)
						_nodes.RemoveNode(nd);
					node.RemoveChildren();
					OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Delete, e.Node, 0, subnodesVals));						
				}
				else
				{
					Node parentNode = GetFirstFilteredParent(e.Node);
					Node n = _nodes.GetNodeInParentHierarchy(parentNode, node);
					int idx = parentNode.Subnodes.IndexOf(n);
					
					// remove node
					_nodes.RemoveNode(n);
					OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Delete, parentNode.Value, idx, new object[1]{n.Value}));						
				}
			}
			else
			{
				if (children.Count <= 5)
				{
					// remove all visible childs
					foreach ( Node nd in children)
					{
						int idx = node.Subnodes.IndexOf(nd);
						_nodes.RemoveNode(nd);
						OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Delete, e.Node, idx, new object[1]{nd.Value}));						
					}
				}
				else
				{
					foreach ( Node nd in children)
					{
						_nodes.RemoveNode(nd);
					}
					OnTreeModelChanged(new TreeModelChangeEventArgs(e.Node));
				}
			}
		}

		/// <summary>
		/// Update the nodes when nodes just moved
		/// </summary>
		/// <param name="e">event args</param>
		void NodesMoved(TreeModelChangeEventArgs e)
		{
			// Moves within the same parent do not change the mapping, so they are ignored.
			if (e.OldParent == e.NewParent)	
				return;
			
			if (_group != null)
			{
				// need to invalidate the view
				InvalidateView();
				return;
			}

			
			Node n = _nodes.GetNode(e.Node);
			bool wasVisible = n != null;
			
			if (wasVisible)
			{
				Node nOld = _nodes.GetNode(e.OldParent);
				int idxOld = nOld.Subnodes.IndexOf(n);
				_nodes.RemoveNode(n);
				bool optimized = false;

				// special case: the only child of the parent has been removed
				if (GetChildCount(e.OldParent) == 0)
				{
					if (!FilterRow(e.OldParent))
					{
						Node parentNode = GetFirstFilteredParent(e.OldParent);
						Node rn = _nodes.GetNodeInParentHierarchy(parentNode, nOld);
						int idx = parentNode.Subnodes.IndexOf(rn);
						_nodes.RemoveNode(rn);
						OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Delete, parentNode.Value, idx, new object[1]{rn.Value}));						
						optimized = true;
					}
				}

				// Testif node visible
				Node parentVisibleNode = GetFirstVisibleParent(e.Node);

				// need to populate this node
				PopulateNode(e.Node);

				// get node info
				n = _nodes.GetNode(e.Node);
				
				// check visibility
				bool isVisible = n != null;
				
				if (isVisible)
				{
					Node newMovedParent = _nodes.GetNode(e.NewParent);
					if (optimized)
					{
						Node appendedNode = _nodes.GetNodeInParentHierarchy(parentVisibleNode, n);
						int appidx = parentVisibleNode.Subnodes.IndexOf(appendedNode);
						OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Add, parentVisibleNode.Value, appidx, new object[1]{appendedNode.Value}));						
					}
					else
					{
						// currently need to notify just what the model says
						if (parentVisibleNode != newMovedParent)
						{
							OnTreeModelChanged(new TreeModelChangeEventArgs());
						}
						else
						{
							// get node info
							int newidx = newMovedParent.Subnodes.IndexOf(n);
                     
							// notify the model has changed
							OnTreeModelChanged(new TreeModelChangeEventArgs(e.Node, e.OldParent, idxOld, e.NewParent, newidx));
						}
					}
				}
				else
				{
					// notify removal
					if (!optimized)
					{
						OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Delete, e.OldParent, idxOld, new object[1]{e.Node}));
					}
				}
			}
			else
			{
				// Path for the node
				Node parentVisibleNode = GetFirstVisibleParent(e.Node);

				// populate visible node
				PopulateNode(e.Node);

				// new node
				n = _nodes.GetNode(e.Node);
				
				bool isVisible = n != null;
				if (isVisible)
				{
					// same parent chain ?
					Node newMovedParent = _nodes.GetNode(e.NewParent);
					Node appendedNode = parentVisibleNode != newMovedParent ? _nodes.GetNodeInParentHierarchy(parentVisibleNode, n) : n;
					int appidx = parentVisibleNode.Subnodes.IndexOf(appendedNode);
					OnTreeModelChanged(new TreeModelChangeEventArgs(TreeModelAction.Add, parentVisibleNode.Value, appidx, new object[1]{appendedNode.Value}));						
				}   
			}
		}

		/// <summary>
		/// Handles tree model changed event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void TreeModelHasChanged(object sender, TreeModelChangeEventArgs e)
		{
			// In pass-through mode, model events are forwarded unchanged. Otherwise the mapping is
			// validated first, then updated incrementally.
			if ( NeedsMapping )
			{
				// need to check validity
				ValidateView();

				switch (e.Action)
				{
					case TreeModelAction.Reset :	
												NodesReset(e);
											  break;
					case TreeModelAction.PropertyChange:
												NodesChanged(e);
											  break;
					case TreeModelAction.Add :	
												NodesAdded(e);
											  break;
					case TreeModelAction.Delete :
												NodesDeleted(e);
											  break;
					case TreeModelAction.Move :
												NodesMoved(e);
												break;
				}
			}
			else
			{
				// just dispatch
				OnTreeModelChanged(e);
			}
		}

		/// <summary>
		/// Test is a node must be filtered
		/// </summary>
		/// <param name="row">The row to apply filter on</param>
		/// <returns></returns>
		/// <remarks>
		/// Override thie method when you need to used your own code to filter rows.
		/// </remarks>
		protected virtual bool FilterRow(object row)
		{
			return _filter == null || _filter.FilterRow(this, row);
		}

		/// <summary>
		/// Get the group corresponding to a specified row
		/// </summary>
		/// <param name="row">The row to group</param>
		/// <returns></returns>
		/// <remarks>
		/// Override thie method when you need to used your own code to group rows.
		/// </remarks>
		protected virtual object GetGroup(object row)
		{
			// Without a row group, the grouping parent is the model parent, and the view mirrors
			// the model hierarchy.
			if ( _group == null)
				return _model.GetParent(row);

			// get the group
			object group = _group.GetGroup(this, row);
			// Each new group is recorded once. Groups that have an identifier become findable
			// through FindGroup.
			if (group != null && !_groups.Contains(group))
			{
				string gid = ILOG.Views.Internal.PropertyDescriptorUtil.GetGroupID(group);
				if (gid != null)
					_groupIDs[gid] = group;
				_groups.Add(group);
			}
			return group;
		}

		/// <summary>
		/// Search for a group using its identifier
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public object FindGroup(string id)
		{
			// An unknown id returns null.
			return _groupIDs[id];
		}


		#endregion

		#region ITreeModel members
		#pragma warning disable 1591

		public event TreeModelChangeEventHandler TreeModelChanged;

		public object GetChild(object node, int index)
		{
			if (!NeedsMapping)
				return _model.GetChild(node, index);
			
			// dispatch event if necessary
			ValidateView();
			
			ArrayList childs = _nodes.GetChildNodes(node);
			// Querying the children of an unmapped or childless node throws.
			if (childs == null || index >= childs.Count)
				throw new IndexOutOfRangeException("No child at this index !");
			
			return (childs[index] as Node).Value;
		}

		public int GetChildCount(object node)
		{
			if (!NeedsMapping)
				return _model.GetChildCount(node);

			// dispatch event if necessary
			ValidateView();


			ArrayList childs = _nodes.GetChildNodes(node);
			if ( childs != null)
				return childs.Count;
			return 0;
		}
		
		public bool IsLeaf(object node)
		{
			if (!NeedsMapping)
				return _model.IsLeaf(node);

			// dispatch event if necessary
			ValidateView();

			ArrayList childs = _nodes.GetChildNodes(node);
			return (childs == null || childs.Count == 0);
		}

		public int GetIndexOfChild(object parent, object child)
		{
			if (!NeedsMapping)
				return _model.GetIndexOfChild(parent, child);

			// dispatch event if necessary
			ValidateView();

			ArrayList childs = _nodes.GetChildNodes(parent);
			if (childs == null)
				return -1;
			Node n = _nodes.GetNode(child);
			return childs.IndexOf(n);
		}

		public object GetParent(object node)
		{
			if ( ! NeedsMapping)
				return _model.GetParent(node);

			// dispatch event if necessary
			ValidateView();

			Node now = _nodes.GetNode(node);
			if ( now == null)
				return null;

			if ( now.Parent == null)
				return null;
		
			return now.Parent.Value;
		}

		public bool Contains(object node)
		{
			if (!NeedsMapping)
				return _model.Contains(node);

			// dispatch event if necessary
			ValidateView();

			return _nodes.Contains(node);
		}

		#endregion

		#region Node classes

		private class Node
		{
			#region Constructor
			public Node(object value)
			{
				_value = value;
			}
			#endregion

			#region Properties
			public object Value
			{
				get
				{
					return _value;
				}
			}

			/// <summary>
			/// Reference to the children nodes
			/// </summary>
			public ArrayList Subnodes
			{
				get
				{
					return _subnodes;
				}
			}
			/// <summary>
			/// Values of the children nodes
			/// </summary>
			public object[] SubnodeValues
			{
				get
				{
					if ( _subnodes == null)
						return null;
					object[] values = new object[_subnodes.Count];
					for (int i=0; i<_subnodes.Count; i++)
						values[i] = ((Node) _subnodes[i]).Value;
					return values;
				}
			}
			
			/// <summary>
			/// Reference to the parent node
			/// </summary>
			public Node Parent
			{
				get
				{
					return _parent;
				}
			}
			#endregion

			#region Methods
			
			// add a child at a specified index
			public void AddChild(int index, Node node)
			{
				if ( _subnodes == null)
					_subnodes = new ArrayList();

				// An index past the end appends, so callers may pass any index of Count or above.
				if ( index >= _subnodes.Count)
					_subnodes.Add(node);
				else
					_subnodes.Insert(index, node);
				
				node._parent = this;
			}

			// remove the child at a specified index
			public void RemoveChildAt(int index)
			{
				if (_subnodes != null)
				{
					_subnodes.RemoveAt(index);

					// clear if void
					if ( _subnodes.Count == 0 )
						_subnodes = null;
					
				}
			}

			// remove the specified child
			public void RemoveChild(Node node)
			{
				if (_subnodes != null)
				{
					_subnodes.Remove(node);

					// clear if void
					if ( _subnodes.Count == 0 )
						_subnodes = null;
				}
			}

			// remove all child
			public void RemoveChildren()
			{
				_subnodes = null;
			}

			#endregion

			#region Fields

			ArrayList _subnodes = null;
			Node _parent = null;
			object _value = null;

			#endregion
		}

		#endregion

		#region Nodes classes

		private class Nodes
		{
			#region Properties

			public Node Root
			{
				get
				{
					return _root;
				}
			}

			#endregion

			#region Methods

			public bool Contains(object o)
			{
				return _hash.ContainsKey(o);
			}

			public Node GetNode(object o)
			{
				// A null row maps to the root node.
				if (o == null)
					return _root;

				object node = _hash[o];
				return node as Node; 
			}

			public Node GetParentNode(object o)
			{
				Node n = GetNode(o);
				if (n == null)
					return null;

				return n.Parent;
			}

			public ArrayList GetChildNodes(object o)
			{
				Node n = GetNode(o);
				if (n == null)
					return null;

				return n.Subnodes;
			}

			public void AddNode(Node parent, int index, Node child)
			{
				if (parent == null)
					parent = _root;

				parent.AddChild(index, child);
				// Rows are keyed by their own value, so a row object appears at most once in the
				// view. Adding it again overwrites the lookup.
				_hash[child.Value] = child;
			}

			public void Clear()
			{
				_root = new Node(null);
				_hash.Clear();
			}

			void ClearNode(Node node)
			{
				_hash.Remove(node.Value);

				ArrayList childs = node.Subnodes;
				if (childs != null)
				{
					foreach ( Node n in childs)
					{
						ClearNode(n);
					}
				}
			}

			public void RemoveNode(Node node)
			{
				if (node == null)
					throw new ArgumentNullException("node");

				// The whole subtree is dropped from the lookup before it is detached from its
				// parent.
				ClearNode(node);
				node.Parent.RemoveChild(node);
			}

			public Node GetNodeInParentHierarchy(Node parent, Node node)
			{
				// Returns the ancestor of node, or node itself, whose parent is the given node, or
				// null if that node is not on the chain.
				while (node != null)
				{
					if (node.Parent == parent)
						break;
					node = node.Parent;
				}
				return node;
			}

			public int GetIndexInParentHierarchy(Node parent, Node node)
			{
				Node n = GetNodeInParentHierarchy(parent, node);
				if (n == null)
					return -1;
				ArrayList childs = parent.Subnodes;
				if (childs == null)
					return -1;
				return childs.IndexOf(n);
			}
			#endregion

			#region Fields

			Node _root = new Node(null);
			Hashtable _hash = new Hashtable();

			#endregion
		}
		#endregion

		#region Sort comparer
		class NodeComparer : IComparer
		{
			public NodeComparer(IComparer comparer)
			{
				_comparer = comparer;
			}
			public int Compare(object x, object y)
			{
				// do not use node itself but associated objects
				x = (x as Node).Value;
				y = (y as Node).Value;

				return _comparer.Compare(x,y);
			}

			IComparer _comparer;
		}

		class MappingNameComparer : IComparer
		{
			public MappingNameComparer(string mappingName, bool ascending)
			{
				_mappingName = mappingName;
				_ascending = ascending;
			}
			

			public int Compare(object x, object y)
			{
				// Mixed element types under one parent are rejected instead of being compared.
				if ( x.GetType() != y.GetType() )
				{
					// wrong type
					throw new InvalidCastException("Cannot compare objects of different types !");
				}

				if ( _type != null && _type != x.GetType() )
					_type = null;

				if ( _type == null )
				{
					_pd = TypeDescriptor.GetProperties(x)[_mappingName];
					_type = x.GetType();
				}

				// get values
				object vx = _pd != null ? _pd.GetValue(x) : x;
				object vy = _pd != null ? _pd.GetValue(y) : y;

				// compare values
				int ret;

				// Null values sort before any non-null value, and two nulls are equal. Example:
				// ascending, null, "b" and "a" sort as null, "a", "b".
				if (vx == null)
					ret = vy == null ? 0 : -1;
				else if (vy == null)
					ret = 1;
				else if (vx is IComparable && vx.GetType() == vy.GetType()) // assume IComparable only every applied to the same type
					ret = ((IComparable) vx).CompareTo(vy);
				else
				{
					// compare string
					string sx = vx.ToString();
					string sy = vy.ToString();

					ret = sx.CompareTo(sy);
				}

				// descending
				if ( ! _ascending)
					return -ret;

				// default
				return ret;
			}
			
			string _mappingName;
			PropertyDescriptor _pd;
			bool _ascending;
			Type _type = null;
		}

		#endregion

		#region Fields

		Nodes _nodes = new Nodes();
		Hashtable _preferredIndex = new Hashtable();
		bool _needsMapping = false;
		bool _forceMapping = false;
		Hashtable _groupIDs = new Hashtable();
		ILOG.Views.Internal.Collections.HashSet _groups = new ILOG.Views.Internal.Collections.HashSet();
		QueryNodeIndexEventArgs _queryNodeIndexArgs = new ILOG.Views.Windows.Forms.QueryNodeIndexEventArgs();
		
		#endregion
	}
}
