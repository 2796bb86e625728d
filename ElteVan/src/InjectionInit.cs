/*
 * Delegate for callbacks that register services on an Autofac ContainerBuilder.
 */
using Autofac;

namespace ElteVan
{
	public delegate void InjectionInit (ContainerBuilder builder);
}
