/*
 * Adds no members; combines ITestViewModelBase with IDisposable so holders can dispose it.
 */
using System;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public interface ITestDaliSceneViewModel : IDisposable, ITestViewModelBase
  {
  }
}
