global using ViewBase = AppService.ViewBase;
