/*
 * Switches the UI language and localizes forms and messages from resources. SetLanguage records
 * the language that Translate later uses for lookups in MessageScr, and ApplyResources walks a
 * form's controls and menus recursively, applying each one's entry by name.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;

namespace Localization {
	internal class LocalizationHelper {
		/// <summary>
		/// Indexed by the EnmLanguage value cast to int, so the enum's order must match this
		/// array's.
		/// </summary>
		private static readonly string[] cultureNames = new string[] { "zh-CN", "en-US" };
		private static IAPTool.EnmLanguage currentLanguage = IAPTool.EnmLanguage.zh_CN;

		public static void SetLanguage( IAPTool.EnmLanguage language ) {
			// CurrentUICulture affects only the calling thread, which is why Translate looks up
			// strings by the stored currentLanguage instead.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo( cultureNames[ (int)language ] );
			currentLanguage = language;
		}

		public static void ApplyResources( Form form, Type formType ) {
			if( form != null ) {
				ComponentResourceManager resources = new ComponentResourceManager( formType );
				resources.ApplyResources( form, "$this" );
				ApplyResourcesToControl( form, resources );
			}
		}

		private static void ApplyResourcesToControl( Control control, ComponentResourceManager resources ) {
			if( control is MenuStrip ) {
				resources.ApplyResources( control, control.Name );
				MenuStrip menuStrip = (MenuStrip)control;
				if( menuStrip.Items.Count > 0 ) {
					foreach( ToolStripItem item in menuStrip.Items ) {
						// Items that aren't ToolStripMenuItem arrive as null and are skipped by
						// ApplyResourcesToMenuItem.
						ApplyResourcesToMenuItem( item as ToolStripMenuItem, resources );
					}
				}
			}

			// Each child gets the entry keyed by its Name before its own children are visited, so
			// controls nested at any depth are localized.
			foreach( Control child in control.Controls ) {
				resources.ApplyResources( child, child.Name );
				ApplyResourcesToControl( child, resources );
			}
		}

		private static void ApplyResourcesToMenuItem( ToolStripMenuItem menuItem, ComponentResourceManager resources ) {
			if( menuItem != null ) {
				resources.ApplyResources( menuItem, menuItem.Name );

				if( menuItem.DropDownItems.Count > 0 ) {
					foreach( ToolStripItem subItem in menuItem.DropDownItems ) {
						ApplyResourcesToMenuItem( subItem as ToolStripMenuItem, resources );
					}
				}
			}
		}

		public static string Translate( string key, Form form = null ) {
			ResourceManager resourceManager = new ResourceManager( "IAPTool.MessageScr", typeof(LocalizationHelper).Assembly );
			String text = null;
			if( (form != null) && form.InvokeRequired ) {
				// Called from a worker thread, this reruns the lookup on the form's UI thread and
				// returns its result.
				text = (String)form.Invoke( new Func<string, Form, string>( ( x, y ) => Translate( x, y ) ), key, form );
			}
			else {
				// In the window's language: an Invoke runs in the calling thread's culture.
				text = resourceManager.GetString( key, new CultureInfo( cultureNames[ (int)currentLanguage ] ) );
			}

			// A null or empty lookup result falls back to the key itself, so an untranslated
			// message still shows its source text.
			if( String.IsNullOrEmpty( text ) && !String.IsNullOrEmpty( key ) ) {
				return key;
			}

			return text;
		}
	}
}
