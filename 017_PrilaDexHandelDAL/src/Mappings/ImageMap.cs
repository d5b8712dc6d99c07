/*
 * Maps Image to table Image in schema HM and keeps TemporaryFilePath out of the database; the
 * other properties follow EF conventions.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.ModelConfiguration;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Dal.Mappings
{
	public class ImageMap : EntityTypeConfiguration<Image>
	{
		public ImageMap()
		{
			ToTable("Image", "HM");

			Ignore(d => d.TemporaryFilePath);
		}
	}
}
