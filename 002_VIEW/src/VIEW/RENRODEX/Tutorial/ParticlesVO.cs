/*
 * Chooses which particle prefab ParticleView creates: the shape picks circle or rectangle, and the
 * fill picks solid or edge.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class ParticlesVO
	{
		public ParticleFill fill;
		public ParticleShape shape;
	}
}
