/*
 * Exposes a Mifare-used flag as a form field entry whose value is 1 when true and 0 when false.
 * The field name is MifareUsed unless another is given.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AppCenter.Crashes;
using BriraLio.Presentation.ViewModels.Common;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Refit;
using System.Net.Http;
using Microsoft.AppCenter.Analytics;

namespace BriraLio.Presentation.ViewModels.Common
{
    public sealed class MifareUsedFieldEntry : Presentation.Views.Common.IFieldEntry
	{
		private readonly bool mifareUsed;

		public string FieldName { get; set; }

        public object FieldValue => this.mifareUsed ? 1 : 0;

		public MifareUsedFieldEntry(bool mifareUsed, string fieldName = "MifareUsed")
		{
			this.FieldName = fieldName;
			this.mifareUsed = mifareUsed;
		}
    }
}
