using System;
using System.Linq;
using Global.Data.Contracts;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using Global.Mapper;
using System.Reflection;
using System.Globalization;
using VangstenApp.Domain.Urls;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Managers;
using System.Collections.Generic;

namespace VangstenApp.Domain.Data
{
	/// <summary>
	/// Writes the XML result list from the server into the local table of T, in batched
	/// transactions.
	/// </summary>
	public class ModelSyncer<T> : ModelSyncerBase where T : ISyncableModel<T>, new() {
		readonly protected IDataProvider<T> _listProvider;

		public ModelSyncer (string friendlyName, IVangstenAppEnvironmentProvider environment, IDataProvider<T> listProvider, string url, bool anonymous = false) 
		: base(environment, friendlyName, listProvider.DbName, url, anonymous) {
			this._listProvider = listProvider;
		}

		public override void Dispose ()
		{
			_listProvider.Dispose ();
		}
			
		/// <summary>
		/// Returns the number of elements read, counting items that failed. On an outer failure it
		/// returns 0 and leaves IsCompleted false, which ends paging in UpdateList without saving
		/// the stamp.
		/// </summary>
		public override int ProcessList(string xmlString, int result = 0) {
			var name = typeof (T).Name;

			var count = 0;
			try {
				EnvironmentProvider.Debug ("Received xml response for " + name);				
				T remoteModel;
				XElement element;
				List<PropertyInfo> writeableProperties = PropertyInfoProvider.GetWriteableTypePropertiesForType (typeof(T));

				// Read once before the loop. Items with a higher Id are taken as new and inserted
				// without a lookup.
				int maxLocalId = this.GetMaxLocalId ();

				var culture = new CultureInfo("nl-NL");
				var batchSize = 1000;
				var batchCounter = 0;

				using (XmlReader xr = XmlReader.Create (new StringReader (xmlString)))
				{
					xr.ReadToDescendant ("Resultset");

					using (XmlReader reader = xr.ReadSubtree())
					{
						reader.Skip ();
						reader.Read ();
						while (!reader.EOF)
						{
							if (reader.NodeType == XmlNodeType.Element)
							{
								// ReadFrom moves the reader past the element, so only non-element
								// nodes need the explicit Read below.
								element = XNode.ReadFrom (reader) as XElement;
								// The first item of each batch opens the transaction that the
								// batch commit closes.
								if (batchCounter == 0) {
									_listProvider.BeginTrans ();
									EnvironmentProvider.Debug ("Starting {0} transaction", name);
								}
								
								EnvironmentProvider.Debug ("Processing item {0} for {1}", batchCounter + 1, name);

								// we use a try catch during processing of the elements,
								// because it is possible that we get seemingly invalid data 
								// from the webservice (it contains 7.5 for an integer data type for example)
								// if that is the case we want to process the rest of the list anyway
								// and just skip that one element. The bad part is of course that
								// the bad item(s) will not be updated. Therefor we can fix the error
								// in code which will update the items once the app is updated.
								try {
									remoteModel = new T ();
									using (XmlPropertyProvider p = new XmlPropertyProvider (element, typeof(T), writeableProperties))
									{
										remoteModel.SetPropertiesFromXml (element, p, culture);
									}

									//// for unpublished items (when active = 0) we want to remove the items
									//// from the db if it already exists, or ignore them if it is
									//// a new item
									if (remoteModel.Active == 0) {
										T existingByRemoteId = this._listProvider.SingleOrDefault (q => q.RemoteId == remoteModel.Id);
										if (existingByRemoteId != null) {
											_listProvider.Delete (existingByRemoteId);
										}
									} else {
										// the fastest operation is adding records, so if the items
										// are from the latest sync operation, we know we
										// don't have to check if it is already there
										// also items without an id are always inserted always
                                        if (remoteModel.Id > maxLocalId)
										{
											_listProvider.Add (remoteModel);
										} else {
											//// see if we already have the item..
											var storedLocal = _listProvider.SingleOrDefault (q => q.RemoteId == remoteModel.Id);

											// if we don't have the item, insert it
											if (storedLocal == null) {
												_listProvider.Add (remoteModel);
											} else {
												//// if we already have it, update our local record with the properties
												//// of the remote record and update it
												using (AutoMapper map = new AutoMapper (storedLocal, new ObjectPropertyProvider(remoteModel, typeof (T), writeableProperties), culture))
												{
													// CopyProperties also copies the remote Id.
													// Restoring the local key keeps Update aimed at the
													// stored row.
													var localId = storedLocal.Id;
													map.CopyProperties (true);
													storedLocal.Id = localId;
													_listProvider.Update (storedLocal);
												}
											}
										}
									}
								} catch (Exception e) {
									var em = new ExceptionManager (EnvironmentProvider);
									em.LogExceptionAsync (e, "ProcessList item " + name);
									EnvironmentProvider.Debug ("ProcessList item {0} exception: {1}", name, e.ToString ());
									//// this will be an external exception (probably xml parse)
									//// log it, but continue..
								}

								// Counters advance even for failed items, so they still count
								// toward the batch size and the returned count.
								batchCounter++;
								count++;
								// Commits every 1000 items. With 2500 items it commits at 1000 and
								// 2000, and the remaining 500 are committed after the loop.
								if (batchCounter == batchSize) {
									_listProvider.CompleteTrans ();
									batchCounter = 0;
								}
							}
							else
								reader.Read ();
						}
					}
				}

				// Commits the last partial batch. Skipping this would leave its items uncommitted.
				if (batchCounter > 0) {
					_listProvider.CompleteTrans ();
				}

			} catch (Exception e) {
				var em = new ExceptionManager (EnvironmentProvider);
				em.LogExceptionAsync (e, "ProcessList CompleteTrans " + name);
				EnvironmentProvider.Debug ("ProcessList CompleteTrans {0} exception: {1}", name, e.ToString ());
				//// this will be an external exception (probably xml parse)
				//// log it, drop the open batch and leave the list not completed, so it is fetched again
				_listProvider.CancelTrans ();
				this.IsCompleted = false;
				return 0;
			}

			EnvironmentProvider.Debug ("Processed {0} for {1} ", count, name);

			// The base marks the list completed and passes the count through.
			return base.ProcessList (xmlString, count);
		}

		/// <summary>
		/// Runs at most once per version and stamp key. A failing Shape is ignored, but the flag is
		/// still saved, so it is not retried.
		/// </summary>
		public override void ReShapeTable (int version, bool drop) {
			string versionStampKey = _stampKey + "_clear_" + version.ToString ();

			if (EnvironmentProvider.GetUserValueInt (versionStampKey, 0) == 1) {
				return;
			}

			try {
				_listProvider.Shape (drop);
				if (drop) {
					// A dropped table is empty, so the stamp is reset to force a full download.
					ResetStamp ();
				}
			} catch {
			}
			EnvironmentProvider.SaveUserValueInt (versionStampKey, 1);
		}

		protected override int GetMaxLocalId() {
			// Highest stored RemoteId. The nullable cast makes an empty table give 0 instead of
			// throwing in Max.
			return this._listProvider.GetAll ().Max (q => (int?)q.RemoteId).GetValueOrDefault ();
		}

	}
}
