/*
 * A BusinessException for a sought entity that was not found.
 */
using System;

namespace Elmevex.Apps.Framework.Core.Exceptions
{
	public class EntityNotFoundException : BusinessException
	{
		public EntityNotFoundException(String message): base(message)
		{
		}
	}
}
