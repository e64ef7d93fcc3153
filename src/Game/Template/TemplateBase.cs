using System.Collections.Generic;

namespace Assets.Scripts.Game.Template
{
    /// <summary>
    /// Common base of template rows; callers hold a HeroTemplate through it.
    /// </summary>
    public class TemplateBase
    {
    }
}
