/*
 * mapBindings binds the console's registry and parser as singletons, binds each cheat command to
 * itself, and pairs the console view with its mediator. postBindings then fetches the registry and
 * gives each command a name, so that a console word can be matched to a command type and, for
 * server, to an argument type. The names are added in postBindings, after mapBindings has bound
 * the registry.
 */
using com.telrania.dice.legends.controller.application;
using com.telrania.dice.legends.controller.cheat;
using com.telrania.dice.legends.view.util.console;
using com.telrania.dice.legends.view.util.console.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.debug
{
    /// <summary>
    /// Context of the Debug scene: a console whose commands run the cheat commands.
    /// </summary>
    public class DebugContext : MVCSContext
    {
        public DebugContext(MonoBehaviour view, bool autoMapping) : base(view, autoMapping)
        {
        }

        protected override void mapBindings()
        {
            injectionBinder.Bind<ICommandRegistry>().To<CommandRegistry>().ToSingleton();
            injectionBinder.Bind<IParser<ParsedCommand>>().To<CommandParser>().ToSingleton();

            // Each command type is bound to itself, so a dispatch keyed by that type runs it.
            commandBinder.Bind<ChangeServerCommand>().To<ChangeServerCommand>();
            commandBinder.Bind<IncreaseLevelCommand>().To<IncreaseLevelCommand>();
            commandBinder.Bind<PassTutorialCommand>().To<PassTutorialCommand>();
            commandBinder.Bind<StartApplicationCommand>().To<StartApplicationCommand>();
            commandBinder.Bind<ClearCacheCommand>().To<ClearCacheCommand>();

            mediationBinder.Bind<ConsoleView>().ToMediator<ConsoleMediator>();
        }

        protected override void postBindings()
        {
            // The base call runs first, so the context finishes its own post-binding work before
            // the registry is fetched.
            base.postBindings();

            var commandRegistry = injectionBinder.GetInstance<ICommandRegistry>();
            // Only server takes arguments, which are parsed into ChangeServerCommand.Args; the
            // other commands pass null as their argument type.
            commandRegistry.RegisterCommand("server", typeof(ChangeServerCommand), typeof(ChangeServerCommand.Args));
            commandRegistry.RegisterCommand("levelup", typeof(IncreaseLevelCommand), null);
            commandRegistry.RegisterCommand("passtutorial", typeof(PassTutorialCommand), null);
            commandRegistry.RegisterCommand("restart", typeof(StartApplicationCommand), null);
            commandRegistry.RegisterCommand("clearcache", typeof(ClearCacheCommand), null);
        }
    }
}
