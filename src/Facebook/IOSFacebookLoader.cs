/*
 * Supplies the iOS Facebook component, adding one through the factory when none exists.
 */
using UnityEngine;

namespace Facebook
{
	public class IOSFacebookLoader : CompiledFacebookLoader
	{
		protected override IFacebook fb {
			get
			{
				return FBComponentFactory.GetComponent<IOSFacebook>(FBComponentFactory.IfNotExist.AddNew);
			}
		}
		
	}
}
