global using Logic.BigNumber;
