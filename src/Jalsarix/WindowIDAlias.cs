global using WindowID = Jalsarix.WindowID;
