/*
 * Carries the per-run results shared by the actions applied to one message.
 */
using System;

namespace LorraLin.App.Fix
{  
   public class FixActionRunArgs
   {  public Boolean Abort;
      public String Description;
   }
}
