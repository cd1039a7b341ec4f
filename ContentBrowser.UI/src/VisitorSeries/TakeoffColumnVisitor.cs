/*
 * Keeps a running takeoff count per sheet and writes it into each section's TakeoffCount. ApplyTo
 * subscribes handlers to takeoff, project and document events of the list's takeoff core, and
 * ReleaseFrom removes them for that same list. Entity creation, deletion, data replacement and
 * added markup views change counts through UpdateCount and UpdateMarkups. Section add, replace and
 * delete events bind or drop section objects through SheetReplace and RemoveSheet, and project
 * close empties the cache. Each handler then rewrites every cached count inside one tree-list
 * update.
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.IO;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Diagnostics;
using System.Collections.Generic;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
	/// <summary>
	/// Modifies the Takeoff column of the content browser.
	/// Responds to events in the application and display the takeoff count for 
	/// each document loaded in the content browser.
	/// </summary>
	internal class TakeoffColumnVisitor : IFunctor<DevExpress.XtraTreeList.TreeList>
	{
		/// <summary>
		/// When true, a sheet's count moves by the number of takeoff objects collected from its
		/// markups; when false, by the number of markups.
		/// </summary>
		private bool TakeoffObjectsOriented = true;

		/// <summary>
		/// Set only in ApplyTo, which is also where handlers get subscribed, so no handler runs
		/// while these are null.
		/// </summary>
		private ContentBrowserTreeList mTreeList;
		private ITakeoffCore mTakeoffCore;

		/// <summary>
		/// A section, or null before any section is bound, paired with its running count; entries
		/// are changed in place through the dictionary.
		/// </summary>
		private class NodeCountPair
		{
			public NodeCountPair(IDocumentElement node, int count)
			{
				mNode = node;
				mCount = count;
			}

			public IDocumentElement Node
			{
				set
				{
					mNode = value;
				}
				get
				{
					return mNode;
				}
			}
			public int Count
			{
				set
				{
					mCount = value;
				}
				get
				{
					return mCount;
				}
			}

			private IDocumentElement mNode;
			private int mCount;
		}
		/// <summary>
		/// Keyed both by section Href and by markup URI, so a markup's count reaches a section only
		/// when its URI equals that section's Href.
		/// </summary>
		private Dictionary<string, NodeCountPair> mNodeTakeoffs = new Dictionary<string, NodeCountPair>();

		public TakeoffColumnVisitor()
		{
		}

		/// <summary>
		/// Add/update the takeoff count for the agument into the treelist column
		/// </summary>
		/// <param name="node">The node to display takeoff count for</param>
		/// <param name="count">The takeoff count of the node.</param>
		private void UpdateUINode(IDocumentElement node, int count)
		{
			// Null nodes, such as entries created from markups before their section arrived, fail
			// this cast and are skipped.
			ISection section = node as ISection;
			if (section != null)
			{
				if (!string.IsNullOrEmpty(section.Title))
				{
					// Only titled sections are logged, but the count is set either way.
					MetricMonitor.Instance.WriteInfo("SectionTitle:" + section.Title + "(" + count + ")");
				}

				section.TakeoffCount = count;
			}
		}

		private void UpdateUI()
		{
			// Suspends tree-list updates while every entry is written; the finally keeps EndUpdate
			// paired with BeginUpdate even if a setter throws.
			mTreeList.BeginUpdate();
			try
			{
				foreach (NodeCountPair cp in mNodeTakeoffs.Values)
				{
					UpdateUINode(cp.Node, cp.Count);
				}
			}
			finally
			{
				mTreeList.EndUpdate();
			}
		}

		/// <summary>
		/// Zeroes counts but keeps the entries and their bound sections, so a data replace can
		/// recount without losing bindings.
		/// </summary>
		private void ResetTakeoffCount()
		{
			foreach (KeyValuePair<string, NodeCountPair> kp in mNodeTakeoffs)
			{
				kp.Value.Count = 0;
			}
		}

		/// <summary>
		/// Recurses through folders; for each section it rebinds an existing Href entry to the new
		/// section object and keeps its count, or adds the section with count 0.
		/// </summary>
		private void SheetReplace(IDocumentElement node)
		{
			if (node == null)
				return;

			ISection section = node as ISection;
			if (section != null)
			{
				string href = section.Href;
				if(mNodeTakeoffs.ContainsKey(href))
				{
					mNodeTakeoffs[href].Node = section;
				}
				else
				{
					mNodeTakeoffs.Add(href, new NodeCountPair(section, 0));
				}
			}
			else
			{
				IFolder folder = node as IFolder;
				if (folder != null)
				{
					foreach (IDocumentElement ide in folder.Children)
					{
						SheetReplace(ide);
					}
				}
			}

		}

		/// <summary>
		/// Walks the entity tree: a takeoff object contributes its markups and stops the descent
		/// there, while any other entity recurses into its children; plus selects adding or
		/// subtracting.
		/// </summary>
		private void UpdateCount(System.Collections.Generic.IEnumerable<ITakeoffEntity> entities, bool plus)
		{
			if (entities == null)
				return;

			foreach (ITakeoffEntity entity in entities)
			{
				ITakeoffObject takeoffObject = entity as ITakeoffObject;
				if (takeoffObject != null)
				{
					UpdateMarkups(takeoffObject.MarkupInstanceBrokerList, plus);
				}
				else
				{
					UpdateCount(entity.Children, plus);
				}
			}
		}

		private void UpdateMarkups(System.Collections.Generic.IList<Markup> markupList, bool plus)
		{
			// Groups markups by URI so each sheet's entry changes once per call; for example, two
			// markups on sheet A and one on sheet B add 2 to A and 1 to B.
			MultiMap<string, Markup> uriMarkups = new MultiMap<string, Markup>();

			foreach (Markup markup in markupList)
			{
				uriMarkups.Add(markup.URI, markup);
			}

			foreach (string uri in uriMarkups.Keys)
			{
				IList<Markup> markups = uriMarkups.ValueCollection(uri);
				if (markups != null)
				{
					int count = markups.Count;
					FastList<ITakeoffEntity> objectList = new FastList<ITakeoffEntity>();
					foreach (Markup markup in markups)
					{
						objectList.Add(markup.TakeoffObject);
					}

					// Subtraction is floored at 0, for example 1 minus 3 gives 0. A URI with no
					// entry gets one with no section, starting at the count when adding or at 0
					// when subtracting.
					if (mNodeTakeoffs.ContainsKey(uri))
					{
						NodeCountPair nodeCounter = mNodeTakeoffs[uri];
						
						if (plus)
							nodeCounter.Count += TakeoffObjectsOriented ? objectList.Count : count;
						else
						{
							nodeCounter.Count -= TakeoffObjectsOriented ? objectList.Count : count;
							if (nodeCounter.Count < 0)
							{
								nodeCounter.Count = 0;
							}
						}
					}
					else
					{
						mNodeTakeoffs.Add(uri, new NodeCountPair(null, plus ? (TakeoffObjectsOriented ? objectList.Count : count) : 0));
					}
				}
			}
		}

		/// <summary>
		/// Removes a section's entry and its count; folders recurse into their children.
		/// </summary>
		private void RemoveSheet(IDocumentElement element)
		{
			ISection section = element as ISection;
			if (section != null && mNodeTakeoffs.ContainsKey(section.Href))
			{
				mNodeTakeoffs.Remove(section.Href);
			}
			else
			{
				IFolder folder = element as IFolder;
				if (folder != null)
				{
					foreach (IDocumentElement child in folder.Children)
					{
						RemoveSheet(child);
					}
				}
			}
		}

		#region Event handlers

		// Handle deletions
		private void TakeoffEventManager_OnEntityDeleted(object sender, DeleteTakeoffEntityEventArgs e)
		{
			// Subtracts counts for the deleted entities, then rewrites every section's count.
			MetricMonitor.Instance.Push(new MonitorItemTimer("HCB Takeoff Column"));

			// Update the internal Markups and their counts
			UpdateCount(e.DeletedEntities, false);

			// display the takeoff count for each node
			UpdateUI();

			MetricMonitor.Instance.Pop();

		}

		// Handle creations
		private void TakeoffEventManager_OnEntityCreated(object sender, CreateEntityEventArgs e)
		{
			// Update the internal Markups and their counts
			MetricMonitor.Instance.Push(new MonitorItemTimer("HCB Takeoff Column : UpdateCount"));

			UpdateCount(e.NewTakeoffEntities, true);

			MetricMonitor.Instance.Pop();

			MetricMonitor.Instance.Push(new MonitorItemTimer("HCB Takeoff Column : UpdateUI"));

			// display the takeoff count for each node
			UpdateUI();

			MetricMonitor.Instance.Pop();
		}

		// Handle data replacement
		private void TakeoffEventManager_OnDataReplace(object sender, DataReplaceEventArgs e)
		{
			// Rebuilds from scratch: counts are zeroed, then the whole new tree is added. With no
			// root, the zeroed counts reach the sections only at a later UpdateUI.
			MetricMonitor.Instance.Push(new MonitorItemTimer("HCB Takeoff Column"));

			// When loading new data, reset and recalculate everything
			ResetTakeoffCount();

			if (e.RootTakeoffEntity == null)
			{
				// Pops before the early return so every Push in this handler has a matching Pop.
				MetricMonitor.Instance.Pop();
				return;
			}

			UpdateCount(e.RootTakeoffEntity.Children, true);

			UpdateUI();

			MetricMonitor.Instance.Pop();
		}


		private void DocumentEventManager_SectionsAdded(object sender, SectionsEventArgs e)
		{
			MetricMonitor.Instance.Push(new MonitorItemTimer("HCB Takeoff Column : Sheet Replace"));
			// Binds each incoming section; the full UpdateUI then shows counts gathered before the
			// section arrived.
			foreach (IDocumentElement ide in e.Sections)
			{
				SheetReplace(ide);
			}

			// We need to update the count again as new nodes may be tied to 
			UpdateUI();

			MetricMonitor.Instance.Pop();
		}

		private void DocumentEventManager_SectionsReplace(object sender, SectionsEventArgs e)
		{
			MetricMonitor.Instance.Push(new MonitorItemTimer("HCB Takeoff Column : Sheet Replace"));
			// Same path as SectionsAdded: rebinding keeps each Href's count, then every section is
			// rewritten.
			foreach (IDocumentElement ide in e.Sections)
			{
				SheetReplace(ide);
			}

			// We need to update the count again as new nodes may be tied to 
			UpdateUI();

			MetricMonitor.Instance.Pop();
		}

		private void DocumentEventManager_SectionsDeleted(object sender, SectionsEventArgs e)
		{
			MetricMonitor.Instance.Push(new MonitorItemTimer("HCB Takeoff Column"));

			// Entries for deleted sections are dropped, so their counts are lost if those sections
			// come back.
			foreach (IDocumentElement ide in e.Sections)
			{
				RemoveSheet(ide);
			}
			
			// refresh the list after updating the counts per rection
			UpdateUI();

			MetricMonitor.Instance.Pop();
		}

		/// <summary>
		/// Drops every entry and section binding; the handlers stay subscribed.
		/// </summary>
		void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
		{
			// clear the cache
			mNodeTakeoffs.Clear();
		}

		/// <summary>
		/// Adds counts straight from the event's markup list, without walking an entity tree.
		/// </summary>
		void TakeoffEventManager_EntitiesViewsAdded(object sender, MarkupViewsEventArgs e)
		{
			MetricMonitor.Instance.Push(new MonitorItemTimer("HCB Takeoff Column : EntitiesViewsAdded"));
			
			UpdateMarkups(e.MarkupList, true);

			MetricMonitor.Instance.Pop();

			MetricMonitor.Instance.Push(new MonitorItemTimer("HCB Takeoff Column : UpdateUI"));
			
			// refresh the list after updating the counts per rection
			UpdateUI();

			MetricMonitor.Instance.Pop();
		}

		#endregion

		#region IFunctor<TreeList> Members

		/// <summary>
		/// Hosts that are not a ContentBrowserTreeList are ignored and nothing is subscribed;
		/// calling this twice subscribes each handler twice.
		/// </summary>
		public void ApplyTo(DevExpress.XtraTreeList.TreeList host)
		{
			ContentBrowserTreeList list = host as ContentBrowserTreeList;
			if(list != null)
			{
				mTreeList = list;
				mTakeoffCore = list.TakeoffInstance.TakeoffCore;
			
				// add event handlers
				mTakeoffCore.TakeoffEventManager.OnDataReplace += new System.EventHandler<DataReplaceEventArgs>(TakeoffEventManager_OnDataReplace);
				mTakeoffCore.TakeoffEventManager.OnEntityCreated += new System.EventHandler<CreateEntityEventArgs>(TakeoffEventManager_OnEntityCreated);
				mTakeoffCore.TakeoffEventManager.OnEntityDeleted += new System.EventHandler<DeleteTakeoffEntityEventArgs>(TakeoffEventManager_OnEntityDeleted);
				mTakeoffCore.TakeoffEventManager.EntitiesViewsAdded += new System.EventHandler<MarkupViewsEventArgs>(TakeoffEventManager_EntitiesViewsAdded);
				mTakeoffCore.ProjectEventManager.Closed += new System.EventHandler<ProjectEventArgs>(ProjectEventManager_Closed);

				mTakeoffCore.DocumentEventManager.SectionsDeleted += new System.EventHandler<SectionsEventArgs>(DocumentEventManager_SectionsDeleted);
				mTakeoffCore.DocumentEventManager.SectionsReplace += new System.EventHandler<SectionsEventArgs>(DocumentEventManager_SectionsReplace);
				mTakeoffCore.DocumentEventManager.SectionsAdded += new System.EventHandler<SectionsEventArgs>(DocumentEventManager_SectionsAdded);

			}
		}

		/// <summary>
		/// Unsubscribes only for the list given to ApplyTo; removing a newly created delegate works
		/// because delegates compare equal by target and method.
		/// </summary>
		public void ReleaseFrom(DevExpress.XtraTreeList.TreeList host)
		{
			ContentBrowserTreeList list = host as ContentBrowserTreeList;
			if (list == mTreeList)
			{
				// remove event handlers
				mTakeoffCore.TakeoffEventManager.OnDataReplace -= new System.EventHandler<DataReplaceEventArgs>(TakeoffEventManager_OnDataReplace);
				mTakeoffCore.TakeoffEventManager.OnEntityCreated -= new System.EventHandler<CreateEntityEventArgs>(TakeoffEventManager_OnEntityCreated);
				mTakeoffCore.TakeoffEventManager.OnEntityDeleted -= new System.EventHandler<DeleteTakeoffEntityEventArgs>(TakeoffEventManager_OnEntityDeleted);
				mTakeoffCore.TakeoffEventManager.EntitiesViewsAdded -= new System.EventHandler<MarkupViewsEventArgs>(TakeoffEventManager_EntitiesViewsAdded);
				mTakeoffCore.ProjectEventManager.Closed -= new System.EventHandler<ProjectEventArgs>(ProjectEventManager_Closed);

				mTakeoffCore.DocumentEventManager.SectionsDeleted -= new System.EventHandler<SectionsEventArgs>(DocumentEventManager_SectionsDeleted);
				mTakeoffCore.DocumentEventManager.SectionsReplace -= new System.EventHandler<SectionsEventArgs>(DocumentEventManager_SectionsReplace);
				mTakeoffCore.DocumentEventManager.SectionsAdded -= new System.EventHandler<SectionsEventArgs>(DocumentEventManager_SectionsAdded);
			}
		}

		#endregion
	}
}
